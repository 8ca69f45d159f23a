/*
 * Reads images and text that are embedded as manifest resources in the assembly returned by
 * FileController.GetAssembly. Each public lookup tries three resource names in turn: the bare
 * name, then the name prefixed with the assembly name, then the name prefixed with the assembly
 * name plus .Resources. It returns the first one that loads, or null.
 */
using System.IO;
using System.Text;
using System.Windows.Media.Imaging;

namespace zalrator.Revit.Api.EvriTia.Extensions
{
    public class EmbeddedController
    {
        /// <summary>
        /// Example: for assembly name Foo and name icon.png, the names tried are icon.png,
        /// Foo.icon.png and Foo.Resources.icon.png.
        /// </summary>
        public static BitmapSource GetImage(string name)
        {
            string apiAssembly = FileController.GetAssemblyName();

            BitmapSource bitmapSource = GetEmbeddedImage(name);
            if (bitmapSource != null) return bitmapSource;
            bitmapSource = GetEmbeddedImage(apiAssembly + "." + name);
            if (bitmapSource != null) return bitmapSource;
            bitmapSource = GetEmbeddedImage(apiAssembly + ".Resources." + name);
            if (bitmapSource != null) return bitmapSource;

            return null;
        }

        private static BitmapSource GetEmbeddedImage(string name)
        {
            try
            {
                // An unknown name gives a null stream, which makes BitmapFrame.Create throw; the
                // catch turns that, and any decode error, into null so the next candidate name is
                // tried.
                return BitmapFrame.Create(FileController.GetAssembly().GetManifestResourceStream(name));
            }
            catch { }
            return null;
        }

        public static string GetResource(string name)
        {
            string apiAssembly = FileController.GetAssemblyName();

            string text = GetEmbeddedResource(name);
            if (text != null) return text;
            text = GetEmbeddedResource(apiAssembly + "." + name);
            if (text != null) return text;
            text = GetEmbeddedResource(apiAssembly + ".Resources." + name);
            if (text != null) return text;

            return null;
        }

        private static string GetEmbeddedResource(string name)
        {
            using (Stream stream = FileController.GetAssembly().GetManifestResourceStream(name))
            {
                // GetManifestResourceStream returns null for an unknown name, which ends this
                // attempt so GetResource can try the next prefix.
                if (stream == null) return null;

                // Embedded text is read as UTF-8, like disk files.
                using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                {
                    return reader.ReadToEnd();

                }
            }
        }

    }
}
