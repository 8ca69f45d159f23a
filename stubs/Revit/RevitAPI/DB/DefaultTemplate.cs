// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using Autodesk.Revit.DB.Electrical;

namespace Autodesk.Revit.DB
{
    /// <summary>Stand-in: fills a new project with what Revit's default template holds and this suite reads.</summary>
    internal static class DefaultTemplate
    {
        /// <summary>
        /// Adds only one level, two view family types, one view and the conduit and cable tray
        /// types with their fittings, far less than Revit's default template holds.
        /// </summary>
        internal static void Fill(Document document)
        {
            document.Loading = true;
            document.ProjectInformation = document.AddElement(new ProjectInfo(document));
            document.AddElement(new Level(document, "Level 1"));
            document.AddElement(new ViewFamilyType(document, "Floor Plan", ViewFamily.FloorPlan));
            document.AddElement(new ViewFamilyType(document, "3D View", ViewFamily.ThreeDimensional));
            document.ActiveView = document.AddElement(new View(document, "Level 1"));
            AddCurveType(document, new ConduitType(document, "Conduit Standard"), "Conduit Bend", BuiltInCategory.OST_ConduitFitting, "Conduit Elbow", "Conduit Union");
            AddCurveType(document, new CableTrayType(document, "Cable Tray with Fittings"), "CableTray Bend", BuiltInCategory.OST_CableTrayFitting, "Cable Tray Elbow", "Cable Tray Union");
            document.Loading = false;
        }

        private static void AddCurveType(Document document, MEPCurveType type, string materialName, BuiltInCategory fittingCategory, string bendName, string unionName)
        {
            var material = Material.Create(document, materialName);
            var bend = document.AddElement(new FamilySymbol(document, bendName, fittingCategory));
            var materialId = new ElementId(document.NewId());
            bend.AddParameter(new InternalDefinition("Material", ParameterType.Material, materialId), materialId, material);
            var union = document.AddElement(new FamilySymbol(document, unionName, fittingCategory));
            document.AddElement(type);
            AddParameter(type, "Bend", BuiltInParameter.RBS_CURVETYPE_DEFAULT_BEND_PARAM, bend.Id);
            AddParameter(type, "Horizontal Bend", BuiltInParameter.RBS_CURVETYPE_DEFAULT_HORIZONTAL_BEND_PARAM, bend.Id);
            AddParameter(type, "Union", BuiltInParameter.RBS_CURVETYPE_DEFAULT_UNION_PARAM, union.Id);
        }

        private static void AddParameter(Element element, string name, BuiltInParameter parameter, ElementId value)
        {
            var id = new ElementId(parameter);
            element.AddParameter(new InternalDefinition(name, ParameterType.Invalid, id), id, value);
        }
    }
}
