/*
 * Declares a contract that hands out an assembly object together with string forms of its path,
 * its folder and its name, and a path for a named file.
 */
using System.Reflection;

namespace zalrator.Revit.Api.EvriTia.Extensions.Abstracts
{
    /// <summary>
    /// EvriTia.Extensions
    /// </summary>
    public interface IAssemblyAbstract
    {
        Assembly GetAssembly();
        string GetAssemblyPath();
        string GetFilePath(string name);
        string GetFolderPath();
        string GetAssemblyName();
    }
}
