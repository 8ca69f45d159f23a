// Stand-in for Revit's RevitAPIUI (Revit is Windows only and served by no registry): only what this suite calls.
using System.Windows.Media;
using AW = Autodesk.Windows;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// A ribbon button: also its small and large images.
    /// </summary>
    public class RibbonButton : RibbonItem
    {
        private object image;
        private object largeImage;

        internal RibbonButton(ButtonData data, AW.RibbonItem mirror) : base(data, mirror)
        {
            image = data.image;
            largeImage = data.largeImage;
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
