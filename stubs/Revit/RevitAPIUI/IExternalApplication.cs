// Stand-in for Revit's RevitAPIUI (Revit is Windows only and served by no registry): only what this suite calls.
namespace Autodesk.Revit.UI
{
    /// <summary>
    /// An add-in application that Revit starts and shuts down.
    /// </summary>
    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);

        Result OnShutdown(UIControlledApplication application);
    }
}
