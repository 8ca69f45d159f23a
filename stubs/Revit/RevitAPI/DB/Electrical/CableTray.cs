// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
namespace Autodesk.Revit.DB.Electrical
{
    /// <summary>A cable tray run.</summary>
    public class CableTray : MEPCurve
    {
        private CableTray(Document document, ElementId typeId) : base(document, BuiltInCategory.OST_CableTray, typeId) { }

        /// <summary>Adds a cable tray of the type between two points on the level.</summary>
        public static CableTray Create(Document document, ElementId cableTrayType, XYZ startPoint, XYZ endPoint, ElementId levelId)
        {
            Check<CableTrayType>(document, cableTrayType, startPoint, endPoint, levelId);
            return document.AddElement(new CableTray(document, cableTrayType));
        }
    }
}
