/*
 * Contract for an add-in controller. It covers lifecycle calls Start, Command and Finish, the
 * boolean queries Check, IsFull, IsDemo and IsValid, updating the UIApplication, showing text and
 * exposing a file service.
 */
using Autodesk.Revit.UI;
using zalrator.Revit.Api.Services;

namespace zalrator.Revit.Api
{
    public interface IApiController
    {
        void Start();
        void Command();
        void Finish();
        bool Check();
        bool IsFull();
        bool IsDemo();
        bool IsValid();

        void UpdateUIApplication(UIApplication uIApplication);
        void Show(string text);
        IFileService GetFileService();
    }
}
