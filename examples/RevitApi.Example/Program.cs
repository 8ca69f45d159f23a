using System;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using zalrator.Revit.Api;

namespace RevitApi.Example
{
    /// <summary>
    /// An add-in's gate as the ConduitMaterial add-in uses it: the licence check of an ApiController
    /// for a signed-in user; its service cannot be reached here, so the licence refuses with a balloon.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var application = new Application("example.user");
            var controlledApplication = new ControlledApplication(application);
            var uiControlledApplication = new UIControlledApplication(controlledApplication, new AddInId(Guid.NewGuid()));

            IApiController apiController = new ApiController(uiControlledApplication);
            // Revit raises this once it is up; the controller then captures the UI application.
            controlledApplication.RaiseApplicationInitialized();

            Console.WriteLine(apiController.Check() ? "Licence accepted" : "Licence refused");
            apiController.Finish();
            // The controller's auto-check thread would wait for hours; the example ends here.
            Environment.Exit(0);
        }
    }
}
