// Stand-in for Revit's AdWindows (Revit is Windows only and served by no registry): only what this suite calls.
using Autodesk.Internal.InfoCenter;

namespace Autodesk.Windows
{
    /// <summary>
    /// Revit's ribbon and InfoCenter, one of each per process.
    /// </summary>
    public static class ComponentManager
    {
        /// <summary>
        /// The ribbon; RevitAPIUI mirrors the tabs, panels and items the add-ins create into it.
        /// </summary>
        public static RibbonControl Ribbon { get; } = new RibbonControl();

        /// <summary>
        /// The InfoCenter palette that shows balloons.
        /// </summary>
        public static InfoCenterPaletteManager InfoCenterPaletteManager { get; } = new InfoCenterPaletteManager();
    }
}
