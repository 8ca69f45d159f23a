// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
namespace Autodesk.Revit.DB
{
    /// <summary>Families of views.</summary>
    public enum ViewFamily
    {
        Invalid = 0,
        FloorPlan = 109,
        ThreeDimensional = 112
    }

    /// <summary>A type of views.</summary>
    public class ViewFamilyType : ElementType
    {
        internal ViewFamilyType(Document document, string name, ViewFamily viewFamily) : base(document, name, BuiltInCategory.INVALID)
        {
            ViewFamily = viewFamily;
        }

        public ViewFamily ViewFamily { get; }
    }
}
