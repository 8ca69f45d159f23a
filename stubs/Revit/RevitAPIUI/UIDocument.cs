// Stand-in for Revit's RevitAPIUI (Revit is Windows only and served by no registry): only what this suite calls.
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// A document as the UI shows it.
    /// </summary>
    public class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
        }

        /// <summary>The document.</summary>
        public Document Document { get; }

        /// <summary>The elements selected in the document.</summary>
        public Selection.Selection Selection => new Selection.Selection();

        /// <summary>The open views: the active view, when there is one.</summary>
        public IList<UIView> GetOpenUIViews()
        {
            var views = new List<UIView>();
            if (Document.ActiveView != null)
            {
                views.Add(new UIView(Document.ActiveView.Id));
            }
            return views;
        }
    }
}
