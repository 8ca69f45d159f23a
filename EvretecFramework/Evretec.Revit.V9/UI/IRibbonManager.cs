using Autodesk.Revit.UI;

namespace Evretec.Revit.V9.UI
{
    /// <summary>
    /// Builds an app's ribbon.
    /// </summary>
    public interface IRibbonManager
    {
        /// <summary>
        /// Creates a panel on the tab, creating the tab when missing; a panel name already on the tab throws.
        /// </summary>
        IRibbonPanelManager CreatePanel(string tab, string panel);

        /// <summary>
        /// The line break of button texts.
        /// </summary>
        string GetLineBreak();

        /// <summary>
        /// The application being started.
        /// </summary>
        UIControlledApplication GetApp();
    }
}
