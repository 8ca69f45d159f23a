/*
 * Paints the solid faces of the elements currently selected in the active document with a material
 * named White. All of it happens inside one transaction named Paint All, so the change forms a
 * single undo step.
 */
namespace zalrator.ConduitMaterial.Services
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using Autodesk.Revit.UI.Selection;
    using System.Linq;

    public class PaintController
    {
        private readonly PaintService paintService;
        private readonly MaterialService materialService;

        public PaintController(
            PaintService paintService,
            MaterialService materialService)
        {
            this.paintService = paintService;
            this.materialService = materialService;
        }

        public void PaintAll(UIApplication uiApp)
        {
            var document = uiApp.ActiveUIDocument.Document;

            // Selection is resolved lazily and enumerated inside the transaction below.
            var selectionEles = uiApp.ActiveUIDocument.Selection.GetElementIds().Select(id => document.GetElement(id));

            using (Transaction transaction = new Transaction(document))
            {
                transaction.Start("Paint All");

                // Reuses a material named White, creating it only when absent; its colour is not
                // set here.
                var materialName = "White";
                var material = materialService.FindMaterial(document, materialName);
                if (material == null)
                {
                    // Creating the material inside the transaction lets the same commit record
                    // both the new material and the paint that uses it.
                    material = materialService.CreateMaterial(document, materialName);
                }

                // Each selected element goes through the default PaintElementFaces overload, so
                // earlier paint on its solid faces is replaced, and elements without geometry are
                // passed over.
                foreach (var element in selectionEles)
                {
                    paintService.PaintElementFaces(element, material.Id);
                }

                transaction.Commit();
            }
        }
    }
}
