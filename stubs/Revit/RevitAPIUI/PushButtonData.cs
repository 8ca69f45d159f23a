// Stand-in for Revit's RevitAPIUI (Revit is Windows only and served by no registry): only what this suite calls.
namespace Autodesk.Revit.UI
{
    /// <summary>
    /// What a push button is made from: the command class it runs and the class deciding when it is enabled.
    /// </summary>
    public class PushButtonData : ButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className) : base(name, text)
        {
            AssemblyName = assemblyName;
            ClassName = className;
        }

        /// <summary>Path of the assembly holding the command.</summary>
        public string AssemblyName { get; set; }

        /// <summary>Full name of the IExternalCommand class.</summary>
        public string ClassName { get; set; }

        /// <summary>Full name of the IExternalCommandAvailability class; none: always enabled.</summary>
        public string AvailabilityClassName { get; set; }
    }
}
