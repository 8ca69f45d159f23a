/*
 * Wraps one Assembly and finds files and folders relative to the directory it was loaded from.
 * Either constructor fixes the assembly once. The second constructor copies it from another
 * IAssemblyAbstract. Every lookup starts from GetAssemblyPath. GetFilePath and GetFolderPath probe
 * a sibling Resources folder, then a child Resources folder, then the assembly folder itself, and
 * return the first hit or null. GetBundlePath walks upward looking for a folder whose name ends in
 * .bundle.
 */
using System;
using System.IO;
using System.Reflection;
using zalrator.Revit.Api.EvriTia.Extensions.Factorys;

namespace zalrator.Revit.Api.EvriTia.Extensions.Abstracts
{
    internal abstract class AssemblyAbstract : IAssemblyAbstract
    {
        /// <summary>
        /// Folder name shared by the file and folder probes; internal, so other types in this
        /// assembly can use it too.
        /// </summary>
        internal const string MENU_RESOURCES = "Resources";

        private readonly Assembly assembly;

        public AssemblyAbstract(Assembly assembly)
        {
            this.assembly = assembly;
        }

        public AssemblyAbstract(IAssemblyAbstract assemblyAbstract)
        {
            assembly = assemblyAbstract.GetAssembly();
        }

        public Assembly GetAssembly()
        {
            return assembly;
        }

        /// <summary>
        /// Exceptions from Location or GetDirectoryName are not caught here; the callers below
        /// return null for a null or empty result.
        /// </summary>
        public string GetAssemblyPath() => Path.GetDirectoryName(GetAssembly().Location);

        public string GetAssemblyName()
        {
            return GetAssembly().GetName().Name;
        }

        /// <summary>
        /// The probe order decides which copy wins when the same name exists in several places:
        /// ..\Resources beats .\Resources, which beats the assembly folder.
        /// </summary>
        public string GetFilePath(string name)
        {
            string directory = GetAssemblyPath();

            if (directory is null) return null;
            if (directory == "") return null;

            // First probe is Resources beside the assembly's folder. Example: from C:\A\bin it
            // checks C:\A\bin\..\Resources\name.
            string path = Path.Combine(directory, "..", MENU_RESOURCES, name);
            if (File.Exists(path)) return path;

            // '/Resources'
            path = Path.Combine(directory, MENU_RESOURCES, name);
            if (File.Exists(path)) return path;

            // '/'
            path = Path.Combine(directory, name);
            if (File.Exists(path)) return path;

            return null;
        }

        public string GetFolderPath()
        {
            string directory = GetAssemblyPath();

            if (directory is null) return null;
            if (directory == "") return null;

            string path = Path.Combine(directory, "..", MENU_RESOURCES);
            if (Directory.Exists(path)) return path;

            // '/Resources'
            path = Path.Combine(directory, MENU_RESOURCES);
            if (Directory.Exists(path)) return path;

            // '/'
            path = Path.Combine(directory);
            // The last fallback is the assembly folder itself, so this returns null only when that
            // folder no longer exists.
            if (Directory.Exists(path)) return path;

            return null;
        }

        /// <summary>
        /// Climbs at most six levels from the assembly folder and stops at the first folder whose
        /// name ends in .bundle; i then holds the number of levels climbed. upPath lowers how many
        /// '..' segments are appended, so the result can stop below the bundle folder. Returns null
        /// when no bundle is found or a step throws.
        /// </summary>
        public string GetBundlePath(int upPath = 0)
        {
            string directory = GetAssemblyPath();

            if (directory is null) return null;
            if (directory == "") return null;

            string path = directory;

            int finder = 6;
            string bundle = ".bundle";

            try
            {
                int i = 0;
                for (i = 0; i < finder; i++)
                {
                    // At a drive root DirectoryName becomes null, and the next FileInfo
                    // constructor throws; the catch turns that into a null result.
                    FileInfo info = new FileInfo(path);
                    if (info.Name.EndsWith(bundle))
                        break;
                    path = info.DirectoryName;
                }

                if (i < finder)
                {
                    path = directory;
                    for (int p = upPath; p < i; p++)
                    {
                        path = Path.Combine(path, "..");
                    }
                    // FullName resolves the appended '..' segments into an absolute path.
                    FileInfo info = new FileInfo(path);
                    path = info.FullName;
                    return path;
                }
            }
            catch (Exception) { }
            return null;
        }
    }
}
