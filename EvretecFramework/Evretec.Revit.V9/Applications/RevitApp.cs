using System;
using System.Collections.Concurrent;
using System.Reflection;
using Autodesk.Revit.UI;
using Evretec.Abstractions.V9;
using Evretec.Core.V9;
using Evretec.Revit.V9.UI;

namespace Evretec.Revit.V9.Applications
{
    /// <summary>
    /// Base of a Revit application: creates its container, keeps it under the <see cref="ContainerProviderAttribute"/>
    /// guid for the commands, and lets it go at shutdown.
    /// </summary>
    public abstract class RevitApp : IExternalApplication
    {
        private static readonly ConcurrentDictionary<string, IContainer> Containers =
            new ConcurrentDictionary<string, IContainer>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Creates the container, registers <see cref="IRevitContext"/>, builds the ribbon and starts the app.
        /// </summary>
        public Result OnStartup(UIControlledApplication application)
        {
            var container = new Container();
            container.AddSingleton<IRevitContext, RevitContext>();
            Containers[GetKey(GetType())] = container;
            try
            {
                OnCreateRibbon(new RibbonManager(application));
                return OnStartup(container, application);
            }
            catch
            {
                Containers.TryRemove(GetKey(GetType()), out _);
                throw;
            }
        }

        /// <summary>
        /// Lets the container go and shuts the app down; fails when the app did not start.
        /// </summary>
        public Result OnShutdown(UIControlledApplication application)
        {
            return Containers.TryRemove(GetKey(GetType()), out var container)
                ? OnShutdown(container, application)
                : Result.Failed;
        }

        /// <summary>
        /// Builds the app's ribbon; called before <see cref="OnStartup(IContainer, UIControlledApplication)"/>.
        /// </summary>
        public virtual void OnCreateRibbon(IRibbonManager ribbonManager)
        {
        }

        /// <summary>
        /// Registers the app's services and starts it.
        /// </summary>
        public abstract Result OnStartup(IContainer container, UIControlledApplication application);

        /// <summary>
        /// Ends the app.
        /// </summary>
        public abstract Result OnShutdown(IContainerResolver container, UIControlledApplication application);

        /// <summary>
        /// The container of the started app of the given type, null when none.
        /// </summary>
        internal static IContainer FindContainer(Type appType)
        {
            return Containers.TryGetValue(GetKey(appType), out var container) ? container : null;
        }

        private static string GetKey(Type appType)
        {
            return appType.GetCustomAttribute<ContainerProviderAttribute>()?.Guid ?? appType.FullName;
        }
    }
}
