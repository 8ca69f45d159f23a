using System;
using Autodesk.Revit.DB;

namespace Evretec.Revit.ExtensibleUpdate
{
    /// <summary>
    /// The class provides settings for Revit Updater classes.
    /// </summary>
    public class RevitUpdaterSettings
    {
        /// <summary>
        /// The unique Guid of the updater. Must be defined.
        /// <para>
        /// To generate this Guid you can use terminals "uuidgen", or "guidgen".
        /// </para>
        /// </summary>
        public Guid UpdaterGuid { get; set; }

        /// <summary>
        /// The Information about updater's purpose to be shown in the update status dialog.
        /// If it is null, a dash symbol ('-') will be shown on behalf of the NULL string.
        /// </summary>
        public string UpdaterInformation { get; set; }

        /// <summary>
        /// The updater's name. Must be defined.
        /// </summary>
        public string UpdaterName { get; set; }

        /// <summary>
        /// The ChangePriority of the dynamic model update. DocumentChangePriority or GraphicsDisplayChangePriority. Must be defined.
        /// </summary>
        public ChangePriority ChangePriority { get; set; }

        /// <summary>
        /// Flag. To be turned off if the updater is mandatory for the plugin business logic operation.
        /// <para>
        /// This option affects the behavior of Revit when registering a Revit updater in a Revit document.
        /// If the option is <see langword="true"/>, then the user can choose if Updater should be enabled.
        /// If it is <see langword="false"/>, Updater is automatically enabled and the user is not asked about it.
        /// </para>
        /// <para>
        /// The default value is <see langword="true"/>.
        /// </para>
        /// </summary>
        public bool IsOptional { get; set; } = true;
    }
}
