// Stand-in for Revit's AdWindows (Revit is Windows only and served by no registry): only what this suite calls.
using System.Collections.Generic;

namespace Autodesk.Windows
{
    /// <summary>
    /// The ribbon control: its tabs.
    /// </summary>
    public class RibbonControl
    {
        /// <summary>
        /// The tabs, in order.
        /// </summary>
        public List<RibbonTab> Tabs { get; } = new List<RibbonTab>();
    }
}
