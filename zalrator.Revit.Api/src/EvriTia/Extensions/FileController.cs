/*
 * Static helpers that read and write resource files near the add-in assembly, taken from
 * AppRevit.Assembly. Files are located through GetFilePath, which probes ..\Resources, then
 * Resources, then the assembly folder. SetFileWriteAllText stamps the written file's creation,
 * access and write times with values derived from the current time, the file length and a hash of
 * its contents, then marks it hidden. GetFile with checkTime re-derives those values and rejects
 * the file if they disagree or it is more than seven days old.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Web.Script.Serialization;
using System.Windows.Media.Imaging;

namespace zalrator.Revit.Api.EvriTia.Extensions
{
    public class FileController
    {
        private const string MENU_RESOURCES = "Resources";

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Assembly GetAssembly()
        {
            return AppRevit.Assembly;
        }

        /// <summary>
        /// Returns an empty string instead of throwing when the assembly or its location is
        /// unavailable; callers treat empty as not found.
        /// </summary>
        public static string GetAssemblyPath()
        {
            try { return Path.GetDirectoryName(GetAssembly().Location); } catch { }
            return "";
        }

        /// <summary>
        /// Falls back to the name of the assembly containing this class if AppRevit's assembly
        /// cannot be read.
        /// </summary>
        public static string GetAssemblyName()
        {
            try { return GetAssembly().GetName().Name; } catch { }
            return Assembly.GetExecutingAssembly().GetName().Name;
        }

        /// <summary>
        /// Same upward search for a .bundle folder as GetBundlePath in AssemblyAbstract and
        /// FileService: at most six levels, null when none is found.
        /// </summary>
        public static string GetBundlePath(int upPath = 0)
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
            catch (Exception) { }
            return null;
        }

        /// <summary>
        /// Overwrites the file where GetFilePath finds it, and otherwise creates it in the
        /// GetFolderPath folder. Returns true whenever a path was chosen, even if the write failed,
        /// because SetFileResource swallows its errors.
        /// </summary>
        public static bool SetFileWriteAllText(string name, string text)
        {
            string path = GetFilePath(name);
            if (path is object)
            {
                SetFileResource(path, text);
                return true;
            }

            path = GetFolderPath();
            if (path is object)
            {
                path = Path.Combine(path, name);
                SetFileResource(path, text);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Deleting first lets a hidden file from an earlier call be replaced, since creating over
        /// an existing hidden file fails on Windows. The timestamps are set after writing because
        /// the write itself changes them.
        /// </summary>
        private static void SetFileResource(string path, string text)
        {
            try
            {
                File.Delete(path);
                File.WriteAllText(path, text, Encoding.UTF8);

                FileInfo fileInfo = new FileInfo(path);
                long length = fileInfo.Length;
                // Example: with length 10 and now 1237, mod is 7 and obj is (1237*7)%10 = 8659%10
                // = 9. An empty text gives length 0, and the modulo throws DivideByZeroException,
                // which the catch swallows and leaves the file unstamped and not hidden.
                long now = (DateTime.Now).Ticks;
                long mod = now % length;
                long obj = now * mod % length;
                // The creation time is now, the access time is now plus obj ticks, and the write
                // time is now plus the content checksum. Each offset can therefore be recovered by
                // subtracting the creation time.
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
        /// Accepts the file only if all of these hold: it exists and is non-empty, its
        /// access-minus-creation offset matches the value derived at write time, its
        /// write-minus-creation offset equals the checksum of its current bytes, and it was created
        /// at most seven days ago. Editing the contents changes the checksum and fails the second
        /// test.
        /// </summary>
        private static bool CheckFileResource(string path)
        {
            FileInfo fileInfo = new FileInfo(path);
            if (!fileInfo.Exists) return false;
            long length = fileInfo.Length;
            if (length == 0) return false;

            long now = (DateTime.Now).Ticks;

            long create = fileInfo.CreationTime.Ticks;
            long access = (fileInfo.LastAccessTime).Ticks;
            long write = (fileInfo.LastWriteTime).Ticks;

            // The creation ticks equal the now used at write time, so create % length reproduces
            // the earlier mod; access - create is already below length, so obj % length equals
            // obj.
            long mod = create % length;
            long obj = access - create;
            double nowTime = new DateTime(now).Subtract(fileInfo.CreationTime).TotalDays;

            if (obj % length != (create * mod) % length) return false;
            if (write - create != CheckFileSum(path)) return false;
            if (nowTime > 7) return false;

            return true;
        }

        /// <summary>
        /// Folds the MD5 digest of the file into an int. For each byte, the running value is
        /// shifted left one bit, ORed with itself shifted right seven bits, and XORed with the
        /// byte. A missing file yields 0.
        /// </summary>
        private static int CheckFileSum(string path)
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

        /// <summary>
        /// Returns the first existing file of ..\Resources\name, Resources\name and name beside the
        /// assembly. Example: for C:\A\bin the candidates are C:\A\bin\..\Resources\x,
        /// C:\A\bin\Resources\x, then C:\A\bin\x.
        /// </summary>
        public static string GetFilePath(string name)
        {
            string directory = GetAssemblyPath();

            if (directory is null) return null;
            if (directory == "") return null;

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

        /// <summary>
        /// Uses the same probe order for folders; the last step returns the assembly folder itself.
        /// </summary>
        public static string GetFolderPath()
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
            if (Directory.Exists(path)) return path;

            return null;
        }

        /// <summary>
        /// With checkTime, a file that fails the timestamp test reads as absent and gives null.
        /// </summary>
        public static string GetFile(string name, bool checkTime = false)
        {
            string path = GetFilePath(name);
            if (path is object)
            {
                if (checkTime)
                    if (!CheckFileResource(path)) return null;
                return GetFileResource(path);
            }
            return null;
        }

        /// <summary>
        /// Read errors are not caught here, so GetFile throws if the file vanishes or is locked
        /// between lookup and read.
        /// </summary>
        private static string GetFileResource(string path)
        {
            using (Stream stream = System.IO.File.OpenRead(path))
            {
                if (stream == null) return null;
                using (StreamReader r = new StreamReader(stream, Encoding.UTF8))
                {
                    return r.ReadToEnd();
                }
            }
        }

        public static BitmapSource GetFileImage(string name)
        {
            string path = GetFilePath(name);
            if (path is object)
                return GetFileBitmapSource(path);

            return null;
        }

        /// <summary>
        /// BitmapCacheOption.OnLoad decodes the whole image before the stream is disposed; without
        /// it the bitmap would later read from a closed stream.
        /// </summary>
        private static BitmapSource GetFileBitmapSource(string path)
        {
            try
            {
                using (Stream stream = File.OpenRead(path))
                    return BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            }
            catch { }
            return null;
        }
    }
}
