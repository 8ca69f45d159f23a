/*
 * Creates the material shared parameter in the active document. The document comes from the Revit
 * context and the definition from MaterialSharedParameterService, and SharedParameterService adds
 * it inside one transaction.
 */
using Autodesk.Revit.DB;
using Evretec.Revit.V9;

namespace zalrator.ConduitMaterial.Services
{
    public class SharedParameterController
    {
        private readonly IRevitContext revitContext;
        private readonly SharedParameterService sharedParameterService;
        private readonly MaterialSharedParameterService materialSharedParameterService;

        public SharedParameterController(IRevitContext revitContext, SharedParameterService sharedParameterService, MaterialSharedParameterService materialSharedParameterService)
        {
            this.revitContext = revitContext;
            this.sharedParameterService = sharedParameterService;
            this.materialSharedParameterService = materialSharedParameterService;
        }

        public void Create()
        {
            var document = revitContext.GetDocument();
            var sharedParameterSetting = materialSharedParameterService.GetSharedParameterMaterial();

            // Revit refuses model changes without an open transaction. If creation throws before
            // Commit, disposing the started transaction rolls it back.
            using (var transaction = new Transaction(document))
            {
                transaction.Start("Create Shared Parameter");
                sharedParameterService.CreateSharedParameter(document, sharedParameterSetting);
                transaction.Commit();
            }
        }
    }
}
