using System;
using Autodesk.Revit.DB;
using Evretec.Abstractions.V9;

namespace Evretec.Revit.ExtensibleUpdate
{
    /// <summary>
    /// Provides a set of extensions for the RevitUpdaterBuilder class.
    /// </summary>
    public static class RevitUpdaterBuilderEntensions
    {
        /// <summary>
        /// Creates a new instance of the revit updater constructor.
        /// </summary>
        /// <param name="container">IOC container</param>
        /// <returns>Revit updater constructor</returns>
        public static RevitUpdaterBuilder CreateUpdaterBuilder(this IContainer container)
        {
            return new RevitUpdaterBuilder(container);
        }

        /// <summary>
        /// Emits a clear action on all registered Revit Updaters in the IOC container.
        /// <para>
        /// This method must be called when your plugin unloads.
        /// </para>
        /// </summary>
        /// <param name="container">IOC container</param>
        /// <exception cref="ArgumentException">Registered Revit Updater's was not found in the IOC container, or RevitUpdaterBuilder was not used to register Revit Updater's</exception>
        public static void ClearUpdaterBuilder(this IContainerResolver container)
        {
            // Calls every updater's plug-in-wide unregister, which removes triggers in all
            // documents; each action returns early when its updater is not registered.
            foreach (var action in container.Resolve<RevitExtensibleUpdaterActions>().UpdaterClear)
            {
                action.Invoke();
            }
        }

        /// <summary>
        /// Registers all registered Revit Updaters in the IOC container into the document that is passed as a parameter.
        /// This extension is often used to initialize the plugin by calling the ApplicationInitialized event.
        /// </summary>
        /// <param name="container">IOC container</param>
        /// <param name="document">Revit document</param>
        /// <exception cref="ArgumentException">Registered Revit Updater's was not found in the IOC container, or RevitUpdaterBuilder was not used to register Revit Updater's</exception>
        public static void RegisterUpdaterBuilder(this IContainerResolver container, Document document)
        {
            // Each action unregisters and then registers, so calling this twice for one document
            // leaves a single registration; updaters whose CanRegisterUpdater returns false stay
            // unregistered.
            foreach (var action in container.Resolve<RevitExtensibleUpdaterActions>().UpdaterRegister)
            {
                action.Invoke(document);
            }
        }
    }
}
