// Stand-in for Revit's AdWindows (Revit is Windows only and served by no registry): only what this suite calls.
using System.Collections.Generic;

namespace Autodesk.Windows
{
    /// <summary>
    /// A ribbon tab; a custom tab has its name as Id and Name.
    /// </summary>
    public class RibbonTab
    {
        /// <summary>Identifier of the tab.</summary>
        public string Id { get; set; }

        /// <summary>Name of the tab.</summary>
        public string Name { get; set; }

        /// <summary>Shown title of the tab.</summary>
        public string Title { get; set; }

        /// <summary>The panels, in order.</summary>
        public List<RibbonPanel> Panels { get; } = new List<RibbonPanel>();
    }
}
