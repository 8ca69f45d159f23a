/*
 * Paints, or clears the paint on, each face of an element's solids using a given material. The
 * three overloads differ only in how geometry options are built: default options, options tied to
 * a view after regenerating its document, or options passed by the caller. All of them end in the
 * Options overload.
 */
namespace zalrator.ConduitMaterial.Services
{
    using Autodesk.Revit.DB;

    public class PaintService
    {
        /// <summary>
        /// With IsPainted true, faces that already carry paint are left alone. An InvalidElementId
        /// material removes paint instead of applying it. Only solids at the top level of the
        /// geometry are visited; other geometry objects are passed over.
        /// </summary>
        public void PaintElementFaces(Element element, ElementId materialId, Options options, bool IsPainted = false)
        {
            var document = element.Document;
            var geoElement = element.get_Geometry(options);
            // An element without model geometry, such as a room or an annotation, has no faces.
            if (geoElement == null) return;
            foreach (var geoObj in geoElement)
            {
                if (geoObj is Solid solid)
                {
                    foreach (Face face in solid.Faces)
                    {
                        var isPainted = document.IsPainted(element.Id, face);
                        if (isPainted && IsPainted) continue;

                        if (materialId.Equals(ElementId.InvalidElementId))
                        {
                            document.RemovePaint(element.Id, face);
                            continue;
                        }

                        document.Paint(element.Id, face, materialId);
                    }
                }
            }
        }

        public void PaintElementFaces(Element element, ElementId materialId, View view, bool IsPainted = false)
        {
            Options option = new Options();
            option.View = view;
            // Regenerating first makes the geometry reflect changes made earlier in the open
            // transaction before its faces are read.
            view.Document.Regenerate();
            PaintElementFaces(element, materialId, option, IsPainted);
        }

        public void PaintElementFaces(Element element, ElementId materialId, bool IsPainted = false)
        {
            Options option = new Options();
            PaintElementFaces(element, materialId, option, IsPainted);
        }
    }
}
