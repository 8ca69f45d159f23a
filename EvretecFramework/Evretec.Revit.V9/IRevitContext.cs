using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Evretec.Revit.V9
{
    /// <summary>
    /// The Revit session that the running command works in.
    /// </summary>
    public interface IRevitContext
    {
        /// <summary>
        /// The active document, null when none is open.
        /// </summary>
        Document GetDocument();

        /// <summary>
        /// The UI application, null before a command ran.
        /// </summary>
        UIApplication GetUIApplication();
    }
}
