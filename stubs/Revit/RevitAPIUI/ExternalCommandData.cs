// Stand-in for Revit's RevitAPIUI (Revit is Windows only and served by no registry): only what this suite calls.
namespace Autodesk.Revit.UI
{
    /// <summary>
    /// What Revit hands a command.
    /// </summary>
    public class ExternalCommandData
    {
        /// <summary>Stand-in constructor: Revit makes this itself.</summary>
        public ExternalCommandData(UIApplication application)
        {
            Application = application;
        }

        /// <summary>The running UI application.</summary>
        public UIApplication Application { get; set; }
    }
}
