// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
namespace Autodesk.Revit.DB
{
    /// <summary>A level of the building.</summary>
    public class Level : Element
    {
        internal Level(Document document, string name) : base(document, name, BuiltInCategory.INVALID) { }
    }
}
