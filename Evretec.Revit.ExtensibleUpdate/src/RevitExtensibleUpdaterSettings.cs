using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Evretec.Revit.ExtensibleUpdate
{
    /// <summary>
    /// This class provides a method for storing general Revit updater settings.
    /// This class is provided in the IOC container .
    /// </summary>
    public class RevitExtensibleUpdaterSettings
    {
        /// <summary>
        /// Contains updater settings for all registered types of <see cref="IRevitUpdater"/> interface.
        /// </summary>
        public Dictionary<Type, RevitUpdaterSettings> UpdaterSettings { get; set; }
    }

    /// <summary>
    /// This class provides a method for storing general Revit updater actions.
    /// This class is provided in the IOC container .
    /// </summary>
    public class RevitExtensibleUpdaterActions
    {
        /// <summary>
        /// The list of actions for clearing registered Revit updaters of any type.
        /// </summary>
        public List<Action> UpdaterClear { get; set; }

        /// <summary>
        /// The list of actions for registration of Revit updaters in the document.
        /// </summary>
        public List<Action<Document>> UpdaterRegister { get; set; }
    }
}
