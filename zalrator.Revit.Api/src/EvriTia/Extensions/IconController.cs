/*
 * Returns the zalrator.ico icon from embedded resources via EmbeddedController, or from a file
 * near the assembly when no embedded copy loads; otherwise null.
 */
using System.Windows.Media.Imaging;

namespace zalrator.Revit.Api.EvriTia.Extensions
{
    public class IconController
    {
        public static BitmapSource Icon()
        {
            string icon = "zalrator.ico";

            BitmapSource bitmapSource = EmbeddedController.GetImage(icon);
            if (bitmapSource is null)
                bitmapSource = FileController.GetFileImage(icon);
            return bitmapSource;
        }
    }
}
