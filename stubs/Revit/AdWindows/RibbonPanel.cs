// Stand-in for Revit's AdWindows (Revit is Windows only and served by no registry): only what this suite calls.
using System.Linq;

namespace Autodesk.Windows
{
    /// <summary>
    /// A ribbon panel; its content lives in Source.
    /// </summary>
    public class RibbonPanel
    {
        /// <summary>Whether the panel is shown.</summary>
        public bool IsVisible { get; set; } = true;

        /// <summary>Name, title and items of the panel.</summary>
        public RibbonPanelSource Source { get; set; } = new RibbonPanelSource();

        /// <summary>
        /// The item of that id, or null; items here hold no children, so searchInChildren changes nothing.
        /// </summary>
        public RibbonItem FindItem(string id, bool searchInChildren)
        {
            return Source.Items.FirstOrDefault(i => i.Id == id);
        }
    }
}
