/*
 * Describes the shared Material parameter carried by conduit and cable tray types, and looks that
 * parameter up by name on an element.
 */
namespace zalrator.ConduitMaterial.Services
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Structure;

    public class MaterialSharedParameterService
    {
        public SharedParameterSetting GetSharedParameterMaterial()
        {
            // The fixed Guid identifies the shared definition, so creating it in another project
            // yields the same parameter. IsInstance false makes it a type parameter, with one
            // value per conduit or cable tray type.
            return new SharedParameterSetting()
            {
                Name = "Material",
                Description = "Defines the material for a Conduit or CableTray section",
                Categorys = new BuiltInCategory[] {
                    BuiltInCategory.OST_Conduit,
                    BuiltInCategory.OST_CableTray,
                },
                Type = ParameterType.Material,
                Group = BuiltInParameterGroup.PG_GEOMETRY,
                IsInstance = false,
                Visible = true,
                Guid = new System.Guid("E40AB5C1-8280-41A2-B7BF-FE34F1B3CC9F"),
            };
        }

        public Parameter GetMaterialParameter(Element element)
        {
            // The name must match the Name set above. LookupParameter returns null when the
            // element has no parameter with that name.
            return element.LookupParameter("Material");
        }
    }
}
