/*
 * Reads and writes text files and images relative to one assembly's folder, and reads that
 * assembly's embedded resources. SetFileWriteAllText overwrites the file GetFilePath finds, or
 * else creates it in the GetFolderPath folder. Each written file gets creation, access and write
 * times computed from its length and an MD5 fold of its content, and is then marked hidden.
 * GetFile with check runs the same arithmetic again in CheckFileResource, and rejects files whose
 * times no longer match or that are older than 7 days. Embedded lookups try three resource name
 * forms in turn.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web.Script.Serialization;
using System.Windows.Media.Imaging;
using zalrator.Revit.Api.EvriTia.Extensions.Abstracts;

namespace zalrator.Revit.Api.EvriTia.Extensions.Factorys
{
    /// <summary>
    /// Instance version of FileController, bound to the assembly passed in.
    /// </summary>
    internal class FileFactory : AssemblyAbstract
    {
        public FileFactory(Assembly assembly) : base(assembly) { }

        public FileFactory(IAssemblyAbstract assembly) : base(assembly) { }

        public bool SetFileWriteAllText(string name, string text)
        {
            // An existing file anywhere on the probe path is rewritten where it is, so later reads
            // find the new text.
            string path = GetFilePath(name);
            if (path is object)
            {
                SetFileResource(path, text);
                return true;
            }

            // When no file exists yet, the new file goes into the first folder GetFolderPath
            // returns. The method returns true even when SetFileResource swallowed an error.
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
        /// Stamps file times after the write so that CheckFileResource can verify content and age.
        /// Empty text throws in the modulo and is swallowed.
        /// </summary>
        private void SetFileResource(string path, string text)
        {
            try
            {
                // Deleting first means the file is created afresh before the time stamps below are
                // applied.
                File.Delete(path);
                File.WriteAllText(path, text, Encoding.UTF8);

                FileInfo fileInfo = new FileInfo(path);
                long length = fileInfo.Length;
                long now = (DateTime.Now).Ticks;
                // Example: length 10 and a tick count ending in 3 gives mod 3 and obj = (now*3) %
                // 10, so the access offset always stays below length. CheckFileResource repeats
                // this arithmetic using the creation time, which is set to now.
                long mod = now % length;
                long obj = now * mod % length;
                File.SetCreationTime(path, new DateTime(now));
                File.SetLastAccessTime(path, new DateTime(now + obj));
                // CheckFileSum reads the finished file, so the write-time offset depends on the
                // content. Any edit changes the fold and breaks the match.
                File.SetLastWriteTime(path, new DateTime(now + CheckFileSum(path)));

                // Hidden is ORed into the existing attributes, so other attributes are kept.
                File.SetAttributes(path, File.GetAttributes(path) | FileAttributes.Hidden);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Fails on a missing or empty file, on mismatched access or write offsets, or on age over
        /// 7 days.
        /// </summary>
        private bool CheckFileResource(string path)
        {
            FileInfo fileInfo = new FileInfo(path);
            if (!fileInfo.Exists) return false;
            long length = fileInfo.Length;
            // An empty file fails here, before any modulo by length is computed.
            if (length == 0) return false;

            long now = (DateTime.Now).Ticks;

            long create = fileInfo.CreationTime.Ticks;
            long access = (fileInfo.LastAccessTime).Ticks;
            long write = (fileInfo.LastWriteTime).Ticks;

            // create holds the now value used when stamping, so mod and the right-hand side below
            // reproduce obj as it was stored.
            long mod = create % length;
            long obj = access - create;
            double nowTime = new DateTime(now).Subtract(fileInfo.CreationTime).TotalDays;

            // obj was stored below length, so this holds only while the access time still equals
            // creation plus the stored offset.
            if (obj % length != (create * mod) % length) return false;
            if (write - create != CheckFileSum(path)) return false;
            // Age is counted in days from the creation time, and anything over 7.0 days fails.
            if (nowTime > 7) return false;

            return true;
        }

        /// <summary>
        /// Folds the 16 MD5 bytes into an int. A missing file gives 0.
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
                    // Each step ORs sum shifted left one bit with sum shifted right seven bits,
                    // then XORs in the next hash byte. On the first byte sum is 0, so sum becomes
                    // that byte.
                    sum = ((sum << 1) | (sum >> 7));
                    sum ^= b;
                }
            }
            return sum;
        }

        /// <summary>
        /// With check, a file failing the stamp or age test reads as null.
        /// </summary>
        public string GetFile(string name, bool check = false)
        {
            string path = GetFilePath(name);
            if (path is object)
            {
                // With check, a file that fails the stamp or age test reads as null, the same as a
                // missing file.
                if (check)
                    if (!CheckFileResource(path)) return null;
                return GetFileResource(path);
            }
            return null;
        }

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

        public BitmapSource GetFileImage(string name)
        {
            string path = GetFilePath(name);
            if (path is object)
                return GetFileBitmapSource(path);

            return null;
        }

        private BitmapSource GetFileBitmapSource(string path)
        {
            try
            {
                // OnLoad decodes the whole image before the stream is disposed. Any open or decode
                // error yields null.
                using (Stream stream = File.OpenRead(path))
                    return BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Tries the bare name, then "&lt;assembly&gt;.name", then
        /// "&lt;assembly&gt;.Resources.name".
        /// </summary>
        public BitmapSource GetEmbeddedImage(string name)
        {
            string apiAssembly = GetAssemblyName();
            // The bare name is tried first, then the name prefixed with the assembly name, then
            // with assembly name plus ".Resources.". The first one that decodes wins.
            BitmapSource bitmapSource = GetResourceEmbeddedImage(name);
            if (bitmapSource != null) return bitmapSource;
            bitmapSource = GetResourceEmbeddedImage(apiAssembly + "." + name);
            if (bitmapSource != null) return bitmapSource;
            bitmapSource = GetResourceEmbeddedImage(apiAssembly + ".Resources." + name);
            if (bitmapSource != null) return bitmapSource;
            return null;
        }

        private BitmapSource GetResourceEmbeddedImage(string name)
        {
            try
            {
                // A missing resource gives a null stream. BitmapFrame.Create then throws, and the
                // catch turns that into null.
                return BitmapFrame.Create(GetAssembly().GetManifestResourceStream(name));
            }
            catch { }
            return null;
        }

        public string GetEmbeddedFile(string name)
        {
            string apiAssembly = GetAssemblyName();
            string text = GetResourceEmbeddedFile(name);
            if (text != null) return text;
            text = GetResourceEmbeddedFile(apiAssembly + "." + name);
            if (text != null) return text;
            text = GetResourceEmbeddedFile(apiAssembly + ".Resources." + name);
            if (text != null) return text;

            return null;
        }

        private string GetResourceEmbeddedFile(string name)
        {
            // A missing name gives a null stream and so null text. Errors while reading are not
            // caught here.
            using (Stream stream = GetAssembly().GetManifestResourceStream(name))
            {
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
