// Stand-in for Revit's RevitAPIUI (Revit is Windows only and served by no registry): only what this suite calls.
using System.Windows.Media;
using AW = Autodesk.Windows;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// An item on a ribbon panel; text, enabled and visible live in its AdWindows mirror.
    /// </summary>
    public class RibbonItem
    {
        private readonly AW.RibbonItem mirror;
        private object toolTipImage;
        private ContextualHelp help;

        internal RibbonItem(RibbonItemData data, AW.RibbonItem mirror)
        {
            this.mirror = mirror;
            Name = data.Name;
            ToolTip = data.ToolTip;
            LongDescription = data.LongDescription;
            toolTipImage = data.toolTipImage;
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

        /// <summary>Image of the extended tooltip.</summary>
        public ImageSource ToolTipImage
        {
            get => (ImageSource)toolTipImage;
            set => toolTipImage = value;
        }

        /// <summary>Whether the item can be pressed.</summary>
        public bool Enabled
        {
            get => mirror.IsEnabled;
            set => mirror.IsEnabled = value;
        }

        /// <summary>Whether the item is shown.</summary>
        public bool Visible
        {
            get => mirror.IsVisible;
            set => mirror.IsVisible = value;
        }

        /// <summary>Sets the help that F1 opens.</summary>
        public void SetContextualHelp(ContextualHelp contextualHelp)
        {
            help = contextualHelp;
        }

        /// <summary>The help that F1 opens, or null.</summary>
        public ContextualHelp GetContextualHelp() => help;
    }
}
