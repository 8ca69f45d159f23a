// Stand-in for Revit's AdWindows (Revit is Windows only and served by no registry): only what this suite calls.
using System.Collections.Generic;

namespace Autodesk.Windows
{
    /// <summary>
    /// The content of a ribbon panel.
    /// </summary>
    public class RibbonPanelSource
    {
        /// <summary>Identifier of the panel.</summary>
        public string Id { get; set; }

        /// <summary>Name of the panel.</summary>
        public string Name { get; set; }

        /// <summary>Shown title of the panel.</summary>
        public string Title { get; set; }

        /// <summary>The items, in order.</summary>
        public List<RibbonItem> Items { get; } = new List<RibbonItem>();
    }
}
