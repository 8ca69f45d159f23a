// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
namespace Autodesk.Revit.DB
{
    /// <summary>Options of a geometry request.</summary>
    public class Options
    {
        public View View { get; set; }
    }
}
