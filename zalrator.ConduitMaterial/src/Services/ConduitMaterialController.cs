/*
 * Applies the material setup to every conduit type the conduit service selects, in one
 * transaction: for each type it updates the type's material and then paints the conduit. The
 * document is read from the Revit context when UpdateConduits runs.
 */
namespace zalrator.ConduitMaterial.Services
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Electrical;
    using zalrator.ConduitMaterial.Services.ExtensibleStorage;
    using zalrator.Revit.Api;
    using Evretec.Revit.V9;

    public class ConduitMaterialController
    {
        private readonly IRevitContext revitContext;
        private readonly ConduitMaterialService conduitMaterialService;

        public ConduitMaterialController(IRevitContext revitContext, ConduitMaterialService conduitMaterialService)
        {
            this.revitContext = revitContext;
            this.conduitMaterialService = conduitMaterialService;
        }

        public void UpdateConduits()
        {
            var document = revitContext.GetDocument();

            // One transaction covers all types. If a type throws before Commit, the disposed
            // transaction rolls back and no conduit type keeps a partial change.
            using (Transaction transaction = new Transaction(document, "Update Conduits Material"))
            {
                transaction.Start();

                foreach (var conduitType in conduitMaterialService.SelectConduitTypes(document))
                {
                    conduitMaterialService.UpdateMaterialConduitType(conduitType);
                    conduitMaterialService.PaintConduit(conduitType);
                }

                transaction.Commit();
            }
        }
    }
}
