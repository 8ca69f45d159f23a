using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Evretec.Revit.V9
{
    /// <summary>
    /// The <see cref="IRevitContext"/> that each command points at its UI application.
    /// </summary>
    public class RevitContext : IRevitContext
    {
        private UIApplication uiApplication;

        /// <summary>
        /// Points the context at a UI application.
        /// </summary>
        public void SetUIApplication(UIApplication uiApplication)
        {
            this.uiApplication = uiApplication;
        }

        /// <inheritdoc/>
        public UIApplication GetUIApplication()
        {
            return uiApplication;
        }

        /// <inheritdoc/>
        public Document GetDocument()
        {
            return uiApplication?.ActiveUIDocument?.Document;
        }
    }
}
