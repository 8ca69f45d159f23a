/*
 * Declares a contract for assembly and folder lookup, reading and writing named files as text,
 * deserializing a named file into a caller-chosen type, and loading named files or an icon as WPF
 * bitmap sources.
 */
using zalrator.Revit.Api.EvriTia.Extensions.Abstracts;
using System.Reflection;
using System.Windows.Media.Imaging;

namespace zalrator.Revit.Api.Services
{
    /// <summary>
    /// EvriTia
    /// </summary>
    public interface IFileService
    {
        Assembly GetAssembly();

        string GetAssemblyPath();
        string GetBundlePath(int upPath);

        T GetFileDeserialize<T>(string name);
        string GetFilePath(string name);
        string GetFolderPath();
        string GetFile(string name);
        bool SetFile(string name, string text);

        BitmapSource GetFileImage(string name);
        BitmapSource Icon();
    }
}
