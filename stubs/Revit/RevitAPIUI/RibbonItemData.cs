// Stand-in for Revit's RevitAPIUI (Revit is Windows only and served by no registry): only what this suite calls.
using System.Windows.Media;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// What a ribbon item is made from. Images are kept as object so the class loads where WPF is missing.
    /// </summary>
    public abstract class RibbonItemData
    {
        internal object toolTipImage;
        internal ContextualHelp help;

        protected RibbonItemData(string name)
        {
            Name = name;
        }

        /// <summary>Name of the item, unique in its panel.</summary>
        public string Name { get; set; }

        /// <summary>Shown text.</summary>
        public string Text { get; set; }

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

        /// <summary>Sets the help that F1 opens.</summary>
        public void SetContextualHelp(ContextualHelp contextualHelp)
        {
            help = contextualHelp;
        }
    }
}
