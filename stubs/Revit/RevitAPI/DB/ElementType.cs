// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
namespace Autodesk.Revit.DB
{
    /// <summary>A type of elements.</summary>
    public class ElementType : Element
    {
        internal ElementType(Document document, string name, BuiltInCategory category) : base(document, name, category) { }
    }
}
