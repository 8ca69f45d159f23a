/*
 * Downloads one file from a URL into a folder, names it after the last URL segment, and extracts
 * it there if it is a .zip. DownloadFile builds an instance and runs StartDownload. StartDownload
 * moves aside and deletes any existing file of that name, then blocks on the WebClient task. The
 * completed handler records success in _result and does the extraction. Progress and errors go to
 * the console, and the public entry reports only true or false.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Net;

namespace zalrator.Revit.Api.Extensions
{
    public class DownloadController
    {
        private readonly string _url;
        private readonly string _fullPathWhereToSave;
        /// <summary>
        /// Written by WebClientDownloadCompleted and read by StartDownload after the wait; false
        /// until the handler reports success.
        /// </summary>
        private bool _result;

        /// <summary>
        /// The second argument is a folder, and the last URL segment is appended to it. Example: a
        /// URL ending in /files/pkg.zip with folder C:\Tmp gives C:\Tmp\pkg.zip. A URL ending in
        /// '/' gives an empty segment, so the path stays the folder itself.
        /// </summary>
        public DownloadController(string url, string fullPathWhereToSave)
        {
            // Empty as well as null arguments raise ArgumentNullException, which DownloadFile
            // turns into false.
            if (string.IsNullOrEmpty(url)) throw new ArgumentNullException("url");
            if (string.IsNullOrEmpty(fullPathWhereToSave)) throw new ArgumentNullException("fullPathWhereToSave");

            FileInfo info = new FileInfo(fullPathWhereToSave);

            string[] strSplit = url.Split('/');
            string nameFile = strSplit[strSplit.Length - 1];
            fullPathWhereToSave = Path.Combine(fullPathWhereToSave, nameFile);

            _url = url;
            _fullPathWhereToSave = fullPathWhereToSave;
        }

        /// <summary>
        /// Never throws: every construction or download failure becomes false.
        /// </summary>
        public static bool DownloadFile(string url, string fullPathWhereToSave)
        {
            try
            {
                return new DownloadController(url, fullPathWhereToSave).StartDownload();
            }
            catch (Exception)
            {
                return false;
            }
        }

        private bool StartDownload()
        {
            try
            {
                // Creates the target folder if needed; an existing folder is left as is.
                Directory.CreateDirectory(Path.GetDirectoryName(_fullPathWhereToSave));
                // An earlier file with the same name is renamed and removed first, so the download
                // does not write over it.
                if (File.Exists(_fullPathWhereToSave))
                {
                    FileInfo fileInfo = new FileInfo(_fullPathWhereToSave);
                    MakeOld(fileInfo);
                }

                using (WebClient webClient = new WebClient())
                {
                    Uri uriToDownload = new Uri(_url);
                    webClient.DownloadProgressChanged += WebClientDownloadProgressChanged;
                    webClient.DownloadFileCompleted += WebClientDownloadCompleted;
                    Console.WriteLine("Downloading file:");

                    // The task ends after the completed handler has run, so _result and File.Exists
                    // are read once the transfer is over. A failed transfer throws into the catch.
                    webClient.DownloadFileTaskAsync(uriToDownload, _fullPathWhereToSave).Wait();
                    // True only when the handler recorded success and a file exists at the target
                    // path.
                    return _result && File.Exists(_fullPathWhereToSave);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Was not able to download file!");
                Console.Write(ex);
                return false;
            }
        }

        private void WebClientDownloadProgressChanged(Object sender, DownloadProgressChangedEventArgs e)
        {
            // The leading \r returns the cursor, so each percentage overwrites the previous one on
            // the same console line.
            Console.Write(string.Format("\r     -->    {0}%.", e.ProgressPercentage));
        }
        private void WebClientDownloadCompleted(Object sender, AsyncCompletedEventArgs args)
        {
            // Cancellation and errors count as failure. args.Error is null on cancellation without
            // error.
            _result = !args.Cancelled && args.Error == null;
            if (!_result)
            {
                Console.Write(args.Error.ToString());
            }
            Console.WriteLine(Environment.NewLine + "Download finished!");

            FileInfo fileInfo = new FileInfo(_fullPathWhereToSave);
            // Only a finished download is extracted. Extraction throws if any entry already exists
            // in the target folder. That error is logged and the zip is still deleted.
            if (_result && fileInfo.Extension == ".zip")
            {
                // Entries are extracted into the same folder the archive was saved in.
                string newDirectory = fileInfo.Directory.FullName;
                try
                {
                    ZipFile.ExtractToDirectory(_fullPathWhereToSave, newDirectory);
                }
                catch(Exception ex)
                {
                    Console.WriteLine("Zip Extract Error: " + ex);
                }
                try
                {
                    fileInfo.Delete();
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Zip Delete Error: " + ex);
                }
            }
        }

        /// <summary>
        /// Renames the file by appending _old_ and the current ticks before its extension, so
        /// data.json becomes data_old_&lt;ticks&gt;.json. After MoveTo the FileInfo points at the
        /// new name, so Delete removes the renamed copy; if that delete fails, the renamed file
        /// stays.
        /// </summary>
        private void MakeOld(FileInfo fileInfo)
        {
            string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileInfo.Name);
            string extension = fileInfo.Extension;

            string oldFileNameWithoutExtension = fileNameWithoutExtension + "_old_" + DateTime.Now.Ticks.ToString();
            string oldFileName = oldFileNameWithoutExtension + extension;
            fileInfo.MoveTo(fileInfo.Directory.FullName + "\\" + oldFileName);
            try
            {
                fileInfo.Delete();
            }
            catch (Exception)
            {
            }
        }
    }
}
