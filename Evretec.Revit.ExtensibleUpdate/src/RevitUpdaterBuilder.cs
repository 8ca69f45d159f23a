using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Evretec.Abstractions.V9;

namespace Evretec.Revit.ExtensibleUpdate
{
    /// <summary>
    /// The RevitUpdaterBuilder class is a tool for creating and registering Revit Updaters in the IOC container .
    /// </summary>
    public class RevitUpdaterBuilder
    {
        private readonly IContainer container;
        private RevitExtensibleUpdaterSettings updaterSettings;
        private RevitExtensibleUpdaterActions updaterActions;
        private List<Action> updaterConfigurations;

        /// <summary>
        /// Creates a new instance of the RevitUpdaterBuilder class.
        /// </summary>
        /// <param name="container">IOC container</param>
        public RevitUpdaterBuilder(IContainer container)
        {
            this.container = container;
            updaterConfigurations = new List<Action>();
            updaterSettings = new RevitExtensibleUpdaterSettings();
            updaterSettings.UpdaterSettings = new Dictionary<Type, RevitUpdaterSettings>();
            updaterActions = new RevitExtensibleUpdaterActions();
            updaterActions.UpdaterClear = new List<Action>();
            updaterActions.UpdaterRegister = new List<Action<Document>>();
        }

        /// <summary>
        /// Registers and configures the corresponding Revit Updater in the IOC container
        /// </summary>
        /// <typeparam name="T">T - type of class derived from IRevitUpdater interface</typeparam>
        /// <param name="config">  delegate to set the settings for the corresponding Revit Updater in the IOC container.</param>
        /// <returns>Fluent constructor for registering Revit Updater in the IOC container</returns>
        /// <exception cref="ArgumentException">An exception is thrown if there are invalid updater settings</exception>
        public RevitUpdaterBuilder ConfigureUpdater<T>(Action<RevitUpdaterSettings> config) where T : class, IRevitUpdater
        {
            var updaterType = typeof(T);

            if (config == null)
            {
                throw new ArgumentException($"Adding Revit Updater of type {updaterType.FullName} requires Updater settings.");
            }

            var settings = new RevitUpdaterSettings();
            config(settings);

            if (settings.UpdaterGuid == Guid.Empty)
            {
                throw new ArgumentException($"Revit Updater of type {updaterType.FullName} requires Guid.");
            }

            if (string.IsNullOrWhiteSpace(settings.UpdaterName))
            {
                throw new ArgumentException($"Revit Updater of type {updaterType.FullName} requires Name.");
            }

            // Dictionary.Add throws ArgumentException when the same updater type is configured
            // twice, so each type can be configured only once per builder.
            updaterSettings.UpdaterSettings.Add(updaterType, settings);

            // Deferred until Build, because the registry constructor resolves
            // UIControlledApplication, AddInId and the shared settings, which are only added to
            // the container in Build.
            updaterConfigurations.Add(() =>
            {
                container.AddSingleton<IRevitUpdaterRegistry<T>, RevitUpdaterRegistry<T>>();
                // Resolving straight away runs the registry constructor, which subscribes to
                // DocumentOpened and ProgressChanged; without it no document would get the updater
                // until something else resolved the registry.
                container.Resolve<IRevitUpdaterRegistry<T>>();
            });
            updaterActions.UpdaterClear.Add(() =>
            {
                container.Resolve<IRevitUpdaterRegistry<T>>().UnregisterUpdater();
            });
            updaterActions.UpdaterRegister.Add((document) =>
            {
                var registry = container.Resolve<IRevitUpdaterRegistry<T>>();
                // Unregistering first makes this a re-registration; since RegisterUpdater returns
                // early when already registered, this is the only way to pick up changed triggers
                // for a document.
                registry.UnregisterUpdater(document);
                registry.RegisterUpdater(document);
            });
            return this;
        }

        /// <summary>
        /// Registers all Revit Updaters in the IOC container for this instance of the RevitUpdaterBuilder.
        /// </summary>
        /// <param name="application">Revit's plug-in application class</param>
        public void Build(UIControlledApplication application)
        {
            // These four singletons must be added before the configuration loop below, because
            // each loop step resolves a registry that depends on them.
            container.AddSingleton<UIControlledApplication>(application);
            container.AddSingleton<AddInId>(application.ActiveAddInId);
            container.AddSingleton<RevitExtensibleUpdaterSettings>(updaterSettings);
            container.AddSingleton<RevitExtensibleUpdaterActions>(updaterActions);

            foreach (var configuration in updaterConfigurations)
            {
                configuration.Invoke();
            }
        }

        /// <summary>
        /// Emits clear action on all registered Revit Updaters for this instance of the RevitUpdaterBuilder.
        /// </summary>
        public void Clear()
        {
            // Resolves the actions object added in Build, so calling Clear before Build fails in
            // the container rather than doing nothing.
            foreach (var action in container.Resolve<RevitExtensibleUpdaterActions>().UpdaterClear)
            {
                action.Invoke();
            }
        }
    }
}
