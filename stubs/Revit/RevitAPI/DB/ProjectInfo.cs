// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
namespace Autodesk.Revit.DB
{
    /// <summary>The project information element.</summary>
    public class ProjectInfo : Element
    {
        internal ProjectInfo(Document document) : base(document, "Project Information", BuiltInCategory.INVALID) { }
    }
}
