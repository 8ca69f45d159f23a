/*
 * Registers one ApiController built from the Revit UI application as the container's
 * IApiController singleton, and its file service as the IFileService singleton. ClearApi resolves
 * that controller again and calls Finish, so it expects AddApi to have run.
 */
using Autodesk.Revit.UI;
using Evretec.Abstractions.V9;
using zalrator.Revit.Api;
using zalrator.Revit.Api.Services;

namespace zalrator.ConduitMaterial.Revit
{
    public static class ApiExtension
    {
        public static void AddApi(this IContainer container, UIControlledApplication application)
        {
            var apiController = new ApiController(application);
            container.AddSingleton<IApiController, ApiController>(apiController);
            container.Resolve<IApiController>();

            IFileService fileService = apiController.GetFileService();
            container.AddSingleton<IFileService>(fileService);
        }
        public static void ClearApi(this IContainerResolver container)
        {
            container.Resolve<IApiController>().Finish();
        }
    }
}
