// Stand-in for Revit's AdWindows (Revit is Windows only and served by no registry): only what this suite calls.
namespace Autodesk.Windows
{
    /// <summary>
    /// A ribbon item; one made through RevitAPIUI has the id "CustomCtrl_%CustomCtrl_%tab%panel%item".
    /// </summary>
    public class RibbonItem
    {
        /// <summary>Identifier of the item.</summary>
        public string Id { get; set; }

        /// <summary>Name of the item.</summary>
        public string Name { get; set; }

        /// <summary>Shown text of the item.</summary>
        public string Text { get; set; }
    }
}
