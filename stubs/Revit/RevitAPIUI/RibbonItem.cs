// Stand-in for Revit's RevitAPIUI (Revit is Windows only and served by no registry): only what this suite calls.
using AW = Autodesk.Windows;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// An item on a ribbon panel; its text lives in its AdWindows mirror.
    /// </summary>
    public class RibbonItem
    {
        private readonly AW.RibbonItem mirror;
        private ContextualHelp help;

        internal RibbonItem(RibbonItemData data, AW.RibbonItem mirror)
        {
            this.mirror = mirror;
            Name = data.Name;
            ToolTip = data.ToolTip;
            LongDescription = data.LongDescription;
            help = data.help;
        }

        /// <summary>Name of the item.</summary>
        public string Name { get; }

        /// <summary>Shown text.</summary>
        public string ItemText
        {
            get => mirror.Text;
            set => mirror.Text = value;
        }

        /// <summary>Tooltip text.</summary>
        public string ToolTip { get; set; }

        /// <summary>Extended tooltip text.</summary>
        public string LongDescription { get; set; }

        /// <summary>Sets the help that F1 opens.</summary>
        public void SetContextualHelp(ContextualHelp contextualHelp)
        {
            help = contextualHelp;
        }
    }
}
