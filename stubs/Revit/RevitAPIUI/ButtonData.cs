// Stand-in for Revit's RevitAPIUI (Revit is Windows only and served by no registry): only what this suite calls.
using System.Windows.Media;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// What a button is made from: also its small and large images.
    /// </summary>
    public abstract class ButtonData : RibbonItemData
    {
        internal object image;
        internal object largeImage;

        protected ButtonData(string name, string text) : base(name)
        {
            Text = text;
        }

        /// <summary>Small (16 px) image.</summary>
        public ImageSource Image
        {
            get => (ImageSource)image;
            set => image = value;
        }

        /// <summary>Large (32 px) image.</summary>
        public ImageSource LargeImage
        {
            get => (ImageSource)largeImage;
            set => largeImage = value;
        }
    }
}
