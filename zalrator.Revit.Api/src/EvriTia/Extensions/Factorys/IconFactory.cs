/*
 * Loads the zalrator.ico icon for a given assembly. It prefers the embedded resource and falls
 * back to a file found on disk near the assembly; both helpers come from the FileFactory base
 * class.
 */
using zalrator.Revit.Api.EvriTia.Extensions.Abstracts;
using System.Reflection;
using System.Windows.Media.Imaging;

namespace zalrator.Revit.Api.EvriTia.Extensions.Factorys
{
    internal class IconFactory : FileFactory
    {
        public IconFactory(Assembly assembly) : base(assembly) { }

        public IconFactory(IAssemblyAbstract assembly) : base(assembly) { }

        public BitmapSource Icon()
        {
            string icon = "zalrator.ico";

            BitmapSource bitmapSource = GetEmbeddedImage(icon);
            if (bitmapSource is null)
                bitmapSource = GetFileImage(icon);
            return bitmapSource;
        }
    }
}
