// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
namespace Autodesk.Revit.DB
{
    /// <summary>A linear MEP element (conduit, cable tray, ...).</summary>
    public class MEPCurve : Element
    {
        internal MEPCurve(Document document, BuiltInCategory category, ElementId typeId) : base(document, "", category)
        {
            var id = new ElementId(BuiltInParameter.ELEM_TYPE_PARAM);
            AddParameter(new InternalDefinition("Type", ParameterType.Invalid, id), id, typeId);
        }

        /// <summary>The type's name, as Revit gives it for instances.</summary>
        public override string Name => Document.GetElement(GetTypeId())?.Name;

        internal static void Check<T>(Document document, ElementId typeId, XYZ start, XYZ end, ElementId levelId) where T : MEPCurveType
        {
            if (!(document.GetElement(typeId) is T) || !(document.GetElement(levelId) is Level) || (end - start).DotProduct(end - start) < 1e-9)
            {
                throw new Exceptions.ArgumentException("The type, level or end points are not valid.");
            }
        }
    }

    /// <summary>A type of linear MEP elements.</summary>
    public class MEPCurveType : ElementType
    {
        internal MEPCurveType(Document document, string name, BuiltInCategory category) : base(document, name, category) { }
    }
}
