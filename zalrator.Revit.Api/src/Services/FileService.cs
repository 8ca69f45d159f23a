/*
 * Instance file helpers bound to one assembly, chosen at construction from a Type, directly, or as
 * the calling assembly. Reads look on disk first through GetFilePath and fall back to that
 * assembly's manifest resources; images follow the same order. SetFile writes plain UTF-8 text.
 * The internal SetFileCheck and GetFileCheck pair stamps file times from the length, the current
 * time and an MD5-based checksum, then later verifies them along with a seven-day age limit. Icon
 * reverses the usual order and tries the embedded copy first.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Web.Script.Serialization;
using System.Windows.Media.Imaging;

namespace zalrator.Revit.Api.Services
{
    public class FileService : IFileService
    {
        private const string RESOURCES = "Resources";

        /// <summary>
        /// Fixed for the instance's lifetime; every path and resource lookup derives from it.
        /// </summary>
        private readonly Assembly assembly;

        public FileService(Type type)
        {
            this.assembly = type.Assembly;
        }

        public FileService(Assembly assembly)
        {
            this.assembly = assembly;
        }

        /// <summary>
        /// NoInlining keeps the constructor in its own stack frame, so GetCallingAssembly reports
        /// the caller's assembly rather than one the constructor was inlined into.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FileService()
        {
            this.assembly = Assembly.GetCallingAssembly();
        }

        public Assembly GetAssembly()
        {
            return assembly;
        }

        /// <summary>
        /// Exceptions from Location or GetDirectoryName are not caught here and reach the caller.
        /// </summary>
        public string GetAssemblyPath() => Path.GetDirectoryName(GetAssembly().Location);

        /// <summary>
        /// Returns null when no folder ending in .bundle lies within six levels above the assembly
        /// folder. It also returns null when a step throws, as happens at a drive root where
        /// DirectoryName becomes null.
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
                    FileInfo info = new FileInfo(path);
                    if (info.Name.EndsWith(bundle))
                        break;
                    path = info.DirectoryName;
                }

                // Example: from C:\X\A.bundle\Contents\2021, i is 2. With upPath 0 two ".." are
                // added, and the full path of that is C:\X\A.bundle. With upPath 1 one ".." is
                // added, so the result is ...\Contents. A larger upPath stops nearer to the
                // assembly.
                if (i < finder)
                {
                    path = directory;
                    for (int p = upPath; p < i; p++)
                    {
                        path = Path.Combine(path, "..");
                    }
                    FileInfo info = new FileInfo(path);
                    path = info.FullName;
                    return path;
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Missing text gives default(T), while malformed JSON throws from Deserialize. Because
        /// GetFile falls back to embedded resources, an embedded copy is deserialized when no disk
        /// file exists.
        /// </summary>
        public T GetFileDeserialize<T>(string name)
        {
            string text = GetFile(name);
            if (text is null) return default;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            return serializer.Deserialize<T>(text);
        }


        /// <summary>
        /// Returns the first existing file of ..\Resources\name, Resources\name and name beside the
        /// assembly. Example: for C:\A\bin the candidates are C:\A\bin\..\Resources\x,
        /// C:\A\bin\Resources\x, then C:\A\bin\x.
        /// </summary>
        public string GetFilePath(string name)
        {
            string directory = GetAssemblyPath();

            string path = Path.Combine(directory, "..", RESOURCES, name);
            if (File.Exists(path)) return path;

            // '/Resources'
            path = Path.Combine(directory, RESOURCES, name);
            if (File.Exists(path)) return path;

            // '/'
            path = Path.Combine(directory, name);
            if (File.Exists(path)) return path;

            return null;
        }

        /// <summary>
        /// The final fallback is the assembly folder, so null comes back only if that folder itself
        /// is missing.
        /// </summary>
        public string GetFolderPath()
        {
            string directory = GetAssemblyPath();

            string path = Path.Combine(directory, "..", RESOURCES);
            if (Directory.Exists(path)) return path;

            // '/Resources'
            path = Path.Combine(directory, RESOURCES);
            if (Directory.Exists(path)) return path;

            // '/'
            path = Path.Combine(directory);
            if (Directory.Exists(path)) return path;

            return null;
        }

        /// <summary>
        /// A disk file wins over embedded resources; the manifest is consulted only when none of
        /// the three disk locations has the name.
        /// </summary>
        public string GetFile(string name)
        {
            string path = GetFilePath(name);
            if (path is null) return GetEmbeddedString(name);
            return GetFileResource(path);
        }

        /// <summary>
        /// Read errors are not caught and propagate to the caller of GetFile.
        /// </summary>
        private string GetFileResource(string path)
        {
            using (Stream stream = File.OpenRead(path))
            {
                if (stream == null) return null;
                using (StreamReader r = new StreamReader(stream, Encoding.UTF8))
                {
                    return r.ReadToEnd();
                }
            }
        }


        /// <summary>
        /// Same disk-then-embedded order as GetFile. A disk file that fails to decode gives null
        /// without trying the embedded copy.
        /// </summary>
        public BitmapSource GetFileImage(string name)
        {
            string path = GetFilePath(name);
            if (path is null) return GetEmbeddedImage(name);
            return GetFileBitmapSource(path);
        }

        /// <summary>
        /// The image is read whole on load, so the file is closed at once. Decode errors yield null.
        /// </summary>
        private BitmapSource GetFileBitmapSource(string path)
        {
            try
            {
                using (Stream stream = File.OpenRead(path))
                    return BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Returns the text only if the file passes the timestamp and checksum test written by
        /// SetFileCheck; embedded resources are never consulted.
        /// </summary>
        internal string GetFileCheck(string name)
        {
            string path = GetFilePath(name);
            if (path is object && CheckFileResource(path))
                return GetFileResource(path);
            return null;
        }

        /// <summary>
        /// An existing file is overwritten in place. Otherwise a new file goes into the folder from
        /// GetFolderPath. Returns false when the write itself failed.
        /// </summary>
        public bool SetFile(string name, string text)
        {
            // GetFilePath may find the file in ..\Resources or Resources, so the write goes to
            // whichever copy reads would see first.
            string path = GetFilePath(name);
            if (path is object)
            {
                return SetFileResource(path, text);
            }

            path = GetFolderPath();
            if (path is object)
            {
                path = Path.Combine(path, name);
                return SetFileResource(path, text);
            }

            return false;
        }

        /// <summary>
        /// Same placement as SetFile, but returns true once a path is chosen, even if
        /// SetFileResourceCheck failed silently.
        /// </summary>
        internal bool SetFileCheck(string name, string text)
        {
            string path = GetFilePath(name);
            if (path is object)
            {
                SetFileResourceCheck(path, text);
                return true;
            }

            path = GetFolderPath();
            if (path is object)
            {
                path = Path.Combine(path, name);
                SetFileResourceCheck(path, text);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Deleting first lets a file that SetFileResourceCheck made hidden be replaced, since
        /// creating over an existing hidden file fails on Windows.
        /// </summary>
        private bool SetFileResource(string path, string text)
        {
            try
            {
                File.Delete(path);
                File.WriteAllText(path, text, Encoding.UTF8);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the text and then stores two check values in the timestamps. Creation is now,
        /// last access is now plus (now*(now%length))%length ticks, and last write is now plus
        /// CheckFileSum. The file is then marked hidden. Any failure is swallowed, including the
        /// divide by zero caused by empty text giving length 0.
        /// </summary>
        private void SetFileResourceCheck(string path, string text)
        {
            try
            {
                File.Delete(path);
                File.WriteAllText(path, text, Encoding.UTF8);

                FileInfo fileInfo = new FileInfo(path);
                long length = fileInfo.Length;
                long now = (DateTime.Now).Ticks;
                // Example: length 10 and now 1237 give mod 7 and obj 8659 % 10 = 9, so the access
                // time lands 9 ticks after creation.
                long mod = now % length;
                long obj = now * mod % length;
                File.SetCreationTime(path, new DateTime(now));
                File.SetLastAccessTime(path, new DateTime(now + obj));
                File.SetLastWriteTime(path, new DateTime(now + CheckFileSum(path)));

                File.SetAttributes(path, File.GetAttributes(path) | FileAttributes.Hidden);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Recomputes the values SetFileResourceCheck stored. Creation was set to that same now, so
        /// create % length equals the old mod, and access - create equals the old obj. The write
        /// offset must equal the checksum of the current bytes, so any edit to the contents fails.
        /// A file created more than seven days ago also fails.
        /// </summary>
        private bool CheckFileResource(string path)
        {
            FileInfo fileInfo = new FileInfo(path);
            if (!fileInfo.Exists) return false;
            long length = fileInfo.Length;
            if (length == 0) return false;

            long now = (DateTime.Now).Ticks;

            long create = fileInfo.CreationTime.Ticks;
            long access = (fileInfo.LastAccessTime).Ticks;
            long write = (fileInfo.LastWriteTime).Ticks;

            long mod = create % length;
            long obj = access - create;
            double nowTime = new DateTime(now).Subtract(fileInfo.CreationTime).TotalDays;

            // Continuing the example: create 1237 and length 10 give mod 7 and (1237*7)%10 = 9,
            // which matches access - create = 9.
            if (obj % length != (create * mod) % length) return false;
            if (write - create != CheckFileSum(path)) return false;
            if (nowTime > 7) return false;

            return true;
        }

        /// <summary>
        /// Folds the MD5 digest of the file into an int. For each of its bytes the running value is
        /// shifted left one bit, ORed with itself shifted right seven bits, and XORed with the
        /// byte. The result is the tick offset stored in the last write time, and a missing file
        /// yields 0.
        /// </summary>
        private int CheckFileSum(string path)
        {
            int sum = 0;
            FileInfo fileInfo = new FileInfo(path);
            if (!fileInfo.Exists) return sum;
            using (var md5 = System.Security.Cryptography.MD5.Create())
            using (var file = System.IO.File.OpenRead(path))
            {
                // xor
                foreach (byte b in md5.ComputeHash(file))
                {
                    sum = ((sum << 1) | (sum >> 7));
                    sum ^= b;
                }
            }
            return sum;
        }

        //assembly
        private BitmapSource GetEmbeddedImage(string name)
        {
            // Tries the bare name, then AssemblyName.name, then AssemblyName.Resources.name.
            // Example: for assembly Foo and icon.png, the names are icon.png, Foo.icon.png and
            // Foo.Resources.icon.png.
            string apiAssembly = this.GetAssembly().GetName().Name;
            BitmapSource bitmapSource = GetEmbeddedFileBitmapSource(name);
            if (bitmapSource != null) return bitmapSource;
            bitmapSource = GetEmbeddedFileBitmapSource(apiAssembly + "." + name);
            if (bitmapSource != null) return bitmapSource;
            bitmapSource = GetEmbeddedFileBitmapSource(apiAssembly + ".Resources." + name);
            if (bitmapSource != null) return bitmapSource;

            return null;
        }

        private BitmapSource GetEmbeddedFileBitmapSource(string name)
        {
            try
            {
                // An unknown name gives a null stream, which makes BitmapFrame.Create throw; the
                // catch turns that and any decode error into null so the next candidate is tried.
                return BitmapFrame.Create(this.GetAssembly().GetManifestResourceStream(name));
            }
            catch { }
            return null;
        }

        private string GetEmbeddedString(string name)
        {
            // Uses the same three candidate names as GetEmbeddedImage.
            string apiAssembly = this.GetAssembly().GetName().Name;

            string text = GetEmbeddedFileString(name);
            if (text != null) return text;
            text = GetEmbeddedFileString(apiAssembly + "." + name);
            if (text != null) return text;
            text = GetEmbeddedFileString(apiAssembly + ".Resources." + name);
            if (text != null) return text;

            return null;
        }

        private string GetEmbeddedFileString(string name)
        {
            using (Stream stream = this.GetAssembly().GetManifestResourceStream(name))
            {
                // A null stream means no resource has this name; returning null lets
                // GetEmbeddedString try the next candidate.
                if (stream == null) return null;

                // Embedded text is read as UTF-8, like disk files.
                using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Tries the embedded copy first. GetFileImage then checks disk and, failing that, tries
        /// the embedded names again.
        /// </summary>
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
