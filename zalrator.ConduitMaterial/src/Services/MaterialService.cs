/*
 * Finds, creates and colours materials, and reads the material that an element's parameters point
 * to. The colour helpers reuse a material with the given name when one exists and create it
 * otherwise. The parameter helpers return InvalidElementId when nothing is found. Creating a
 * material or setting its colour needs an open transaction; the lookups do not.
 */
namespace zalrator.ConduitMaterial.Services
{
    using Autodesk.Revit.DB;
    using System.Collections.Generic;
    using System.Linq;

    public class MaterialService
    {
        public Material CreateMaterial(Document doc, string name)
        {
            var materialId = Material.Create(doc, name);
            return doc.GetElement(materialId) as Material;
        }

        public Material CreateMaterialWhite(Document document)
        {
            var materialName = "White";
            var material = FindMaterial(document, materialName);
            if (material == null)
            {
                material = CreateMaterial(document, materialName);
            }
            // The colour is set on both paths, so an existing material named White is reset to
            // 255, 255, 255 on every call.
            material.Color = new Color(255,255,255);
            return material;
        }

        public Material CreateMaterialBlue(Document document)
        {
            var materialName = "Blue";
            var material = FindMaterial(document, materialName);
            if (material == null)
            {
                material = CreateMaterial(document, materialName);
            }
            material.Color = new Color(0, 0, 255);
            return material;
        }

        public IList<Material> FindMaterial(Document doc)
        {
            // Every call collects all materials in the document; nothing is cached.
            return new FilteredElementCollector(doc).OfClass(typeof(Material)).Cast<Material>().ToList();
        }

        public Material FindMaterial(Document doc, string name)
        {
            // String Equals is ordinal and case-sensitive, so a material named white does not
            // match White.
            return FindMaterial(doc).FirstOrDefault(m => m.Name.Equals(name));
        }

        public ElementId FindBendMaterialParameter(Element element, BuiltInParameter bendInParameter)
        {
            var document = element.Document;
            // The built-in parameter holds an element id. When that id is set, the element is
            // looked up and its first material parameter is read.
            var bendId = element.get_Parameter(bendInParameter).AsElementId();

            if (bendId != ElementId.InvalidElementId)
            {
                var bendElement = document.GetElement(bendId);
                return FindMaterialParameter(bendElement);
            }
            return ElementId.InvalidElementId;
        }

        public ElementId FindMaterialParameter(Element element)
        {
            // Built-in parameters have negative ids, so keeping ids above zero leaves only
            // project, family or shared parameters. The first of these with Material type, in the
            // element's parameter order, is used.
            var parameter = element.GetOrderedParameters()
                .Where(p => p.Id.IntegerValue > 0)
                .Where(p => p.Definition.ParameterType.Equals(ParameterType.Material))
                .FirstOrDefault();
            if(parameter != null)
                return parameter.AsElementId();

            return ElementId.InvalidElementId;
        }
    }
}
