using Autodesk.Revit.UI;

namespace Evretec.Revit.V9.UI
{
    /// <summary>
    /// Fills a ribbon panel.
    /// </summary>
    public interface IRibbonPanelManager
    {
        /// <summary>
        /// The panel.
        /// </summary>
        RibbonPanel GetPanel();

        /// <summary>
        /// Adds a button running <typeparamref name="TCommand"/>, enabled by <typeparamref name="TAvailability"/>, with the
        /// embedded PNG <paramref name="imageName"/> of the command's assembly as image.
        /// </summary>
        PushButton AddPushButton<TCommand, TAvailability>(string text, string imageName)
            where TCommand : IExternalCommand
            where TAvailability : IExternalCommandAvailability;
    }
}
