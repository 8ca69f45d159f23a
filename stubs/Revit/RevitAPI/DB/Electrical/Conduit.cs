// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
namespace Autodesk.Revit.DB.Electrical
{
    /// <summary>A conduit run.</summary>
    public class Conduit : MEPCurve
    {
        private Conduit(Document document, ElementId typeId) : base(document, BuiltInCategory.OST_Conduit, typeId) { }

        /// <summary>Adds a conduit of the type between two points on the level.</summary>
        public static Conduit Create(Document document, ElementId conduitTypeId, XYZ startPoint, XYZ endPoint, ElementId levelId)
        {
            Check<ConduitType>(document, conduitTypeId, startPoint, endPoint, levelId);
            return document.AddElement(new Conduit(document, conduitTypeId));
        }
    }
}
