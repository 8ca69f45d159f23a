using Autodesk.Revit.UI;

namespace Evretec.Revit.V9.UI
{
    /// <summary>
    /// The <see cref="IRibbonManager"/> of a starting application.
    /// </summary>
    public class RibbonManager : IRibbonManager
    {
        private readonly UIControlledApplication application;

        /// <summary>
        /// Creates the manager for the application.
        /// </summary>
        public RibbonManager(UIControlledApplication application)
        {
            this.application = application;
        }

        /// <inheritdoc/>
        public IRibbonPanelManager CreatePanel(string tab, string panel)
        {
            try
            {
                application.CreateRibbonTab(tab);
            }
            catch
            {
                // The tab exists already (Revit throws then); the panel goes on it.
            }
            return new RibbonPanelManager(application.CreateRibbonPanel(tab, panel));
        }

        /// <inheritdoc/>
        public string GetLineBreak()
        {
            return "\n";
        }

        /// <inheritdoc/>
        public UIControlledApplication GetApp()
        {
            return application;
        }
    }
}
