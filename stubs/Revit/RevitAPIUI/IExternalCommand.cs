// Stand-in for Revit's RevitAPIUI (Revit is Windows only and served by no registry): only what this suite calls.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// An add-in command that a button runs.
    /// </summary>
    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }
}
