// Stand-in for Revit's RevitAPIUI (Revit is Windows only and served by no registry): only what this suite calls.
namespace Autodesk.Revit.UI
{
    /// <summary>
    /// What an external application or command tells Revit.
    /// </summary>
    public enum Result
    {
        Failed = -1,
        Succeeded,
        Cancelled
    }
}
