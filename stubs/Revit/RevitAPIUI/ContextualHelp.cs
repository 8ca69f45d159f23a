// Stand-in for Revit's RevitAPIUI (Revit is Windows only and served by no registry): only what this suite calls.
namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Kind of help that F1 opens on a ribbon item.
    /// </summary>
    public enum ContextualHelpType
    {
        ContextId,
        Url,
        ChmFile,
        Help
    }

    /// <summary>
    /// The help that F1 opens on a ribbon item.
    /// </summary>
    public class ContextualHelp
    {
        public ContextualHelp(ContextualHelpType helpType, string helpPath)
        {
            HelpType = helpType;
            HelpPath = helpPath;
        }

        /// <summary>Kind of help.</summary>
        public ContextualHelpType HelpType { get; set; }

        /// <summary>Url, file or context id of the help.</summary>
        public string HelpPath { get; set; }
    }
}
