/*
 * Applies the material setup to every cable tray type that the cable tray service selects, all
 * inside one transaction named for the update. For each type it first updates the type's material
 * and then paints the cable tray. The document is read from the Revit context each time
 * UpdateCableTrays runs, not at construction.
 */
namespace zalrator.ConduitMaterial.Services
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Electrical;
    using zalrator.ConduitMaterial.Services.ExtensibleStorage;
    using zalrator.Revit.Api;
    using Evretec.Revit.V9;

    public class CableTrayMaterialController
    {
        private readonly IRevitContext revitContext;
        private readonly CableTrayMaterialService cableTrayMaterialService;

        public CableTrayMaterialController(IRevitContext revitContext, CableTrayMaterialService cableTrayMaterialService)
        {
            this.revitContext = revitContext;
            this.cableTrayMaterialService = cableTrayMaterialService;
        }

        public void UpdateCableTrays()
        {
            var document = revitContext.GetDocument();

            // Revit refuses model changes outside a started transaction. When this runs from
            // CreateUpdateConduitMaterial, the transaction sits inside that method's open
            // transaction group and is merged into it.
            using (Transaction transaction = new Transaction(document, "Update CableTray Material"))
            {
                transaction.Start();

                foreach (var cableTrayType in cableTrayMaterialService.SelectCableTrayTypes(document))
                {
                    cableTrayMaterialService.UpdateMaterialCableTrayType(cableTrayType);
                    cableTrayMaterialService.PaintCableTray(cableTrayType);
                }

                transaction.Commit();
            }
        }
    }
}
