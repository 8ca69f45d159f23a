// Stand-in for Revit's RevitAPIUI (Revit is Windows only and served by no registry): only what this suite calls.
using AW = Autodesk.Windows;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// A button that runs an external command.
    /// </summary>
    public class PushButton : RibbonButton
    {
        internal PushButton(PushButtonData data, AW.RibbonItem mirror) : base(data, mirror)
        {
            ClassName = data.ClassName;
            AssemblyName = data.AssemblyName;
            AvailabilityClassName = data.AvailabilityClassName;
        }

        /// <summary>Full name of the IExternalCommand class.</summary>
        public string ClassName { get; }

        /// <summary>Path of the assembly holding the command.</summary>
        public string AssemblyName { get; }

        /// <summary>Full name of the IExternalCommandAvailability class; none: always enabled.</summary>
        public string AvailabilityClassName { get; set; }
    }
}
