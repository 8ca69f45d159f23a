/*
 * Tests for the Revit API helpers: RevitUser and the static AppRevit report sign-in, user id,
 * language and calling assembly; FileController resolves and writes files beside the assembly;
 * DownloadController fetches over HTTP and unpacks zips; UriController and UriService skip blank
 * or relative input. AppRevitSession is a lazily built application that the AppRevit tests touch
 * first, so AppRevit holds that one. FileServer answers the download test's requests on a loopback
 * port from a background thread.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using zalrator.Revit.Api;
using zalrator.Revit.Api.EvriTia.Extensions;
using zalrator.Revit.Api.Extensions;
using zalrator.Revit.Api.Services;
using Xunit;

namespace AddIns.Tests
{
    public class RevitApiTests
    {
        /// <summary>
        /// AppRevit keeps the first UI application it is given, so every test hands it the same one.
        /// </summary>
        private static readonly Lazy<Application> AppRevitSession = new Lazy<Application>(() =>
        {
            // The user "someone" and Brazilian Portuguese are what the AppRevit assertions later
            // expect to read back.
            var application = new Application("someone") { Language = LanguageType.Brazilian_Portuguese };
            AppRevit.UIApplication(new UIApplication(application));
            return application;
        });

        [Fact]
        public void RevitUserTellsSignInLanguageAndApp()
        {
            // An application built without a user is expected to be signed out with an empty id,
            // and App reports the name of the assembly passed in.
            var nobody = new RevitUser(new UIApplication(new Application()), typeof(ApiController).Assembly);
            Assert.False(nobody.IsLoggedIn());
            Assert.Equal("", nobody.UserId());
            Assert.False(nobody.IsLanguageBrazilian());
            Assert.Equal("zalrator.Revit.Api", nobody.App());

            var application = new Application("someone");
            // Without an assembly argument, App is expected to name the calling test assembly.
            var user = new RevitUser(new UIApplication(application));
            Assert.True(user.IsLoggedIn());
            Assert.Equal("someone", user.UserId());
            Assert.Equal("AddIns.Tests", user.App());
            // The language is changed after the RevitUser exists, so the assertion expects it to
            // be read at call time.
            application.Language = LanguageType.Brazilian_Portuguese;
            Assert.True(user.IsLanguageBrazilian());
        }

        [Fact]
        public void AppRevitTellsTheUserOfTheFirstUIApplication()
        {
            // Forcing the lazy session first makes "someone" the first UI application, so the
            // "another" one handed over next is expected to be ignored.
            _ = AppRevitSession.Value;
            AppRevit.UIApplication(new UIApplication(new Application("another")));

            Assert.True(AppRevit.IsLoggedIn());
            Assert.Equal("someone", AppRevit.UserId());
            Assert.True(AppRevit.isLanguageBrazilian());
            Assert.Equal("AddIns.Tests", AppRevit.App());
        }

        [Fact]
        public void FileControllerFindsResourcesFirstAndReadsWhatItWrote()
        {
            _ = AppRevitSession.Value;
            var folder = FileController.GetAssemblyPath();
            var resources = Path.Combine(folder, "Resources");
            // A fresh guid in the name keeps this file from clashing with anything already in the
            // assembly folder.
            var name = "RevitApiTests." + Guid.NewGuid() + ".txt";
            try
            {
                Assert.True(FileController.SetFileWriteAllText(name, "beside"));
                Assert.Equal("beside", FileController.GetFile(name));

                // Once a copy exists under Resources, both the path and the content are expected
                // to come from there instead of the file beside the assembly.
                Directory.CreateDirectory(resources);
                File.WriteAllText(Path.Combine(resources, name), "resources");
                Assert.Equal(Path.Combine(resources, name), FileController.GetFilePath(name));
                Assert.Equal("resources", FileController.GetFile(name));
            }
            finally
            {
                // Recursive delete removes the Resources folder along with its copy.
                File.Delete(Path.Combine(folder, name));
                Directory.Delete(resources, true);
            }
        }

        [Fact]
        public void DownloadSavesUnderTheLastSegmentAndExtractsZips()
        {
            var zip = new MemoryStream();
            // The archive leaves the stream open, so the bytes are still readable after disposal
            // has written out the zip.
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            using (var writer = new StreamWriter(archive.CreateEntry("inside.txt").Open()))
            {
                writer.Write("zipped");
            }
            var folder = Path.Combine(Path.GetTempPath(), "download-" + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            // An existing report.txt holding "old" checks that a download overwrites it.
            File.WriteAllText(Path.Combine(folder, "report.txt"), "old");

            // Only these two paths get a 200; any other path gets a 404.
            using (var server = new FileServer(("/files/report.txt", Encoding.UTF8.GetBytes("new")), ("/files/pack.zip", zip.ToArray())))
            {
                // The download is over when DownloadFile returns.
                Assert.True(DownloadController.DownloadFile(server.Url + "files/report.txt", folder));
                Assert.Equal("new", File.ReadAllText(Path.Combine(folder, "report.txt")));

                // After a zip download, the archive file itself is expected to be gone and its
                // entry extracted into the folder.
                DownloadController.DownloadFile(server.Url + "files/pack.zip", folder);
                Assert.False(File.Exists(Path.Combine(folder, "pack.zip")));
                Assert.Equal("zipped", File.ReadAllText(Path.Combine(folder, "inside.txt")));
            }
            Directory.Delete(folder, true);
        }

        [Fact]
        public void UriOpeningIgnoresBlankAndRelativeInput()
        {
            // Blank and relative input is expected to return without throwing, while null is
            // expected to throw.
            UriController.Open("   ");
            UriController.Open("help/page.html");
            new UriService().Open("");
            new UriService().Open("help/page.html");
            Assert.Throws<NullReferenceException>(() => UriController.Open(null));
            Assert.Throws<NullReferenceException>(() => new UriService().Open(null));
        }

        /// <summary>
        /// Serves fixed files over HTTP on this machine's loopback address.
        /// </summary>
        private sealed class FileServer : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();

            public FileServer(params (string Path, byte[] Content)[] files)
            {
                // Port 0 lets the system choose a free port; the socket is stopped so HttpListener
                // can bind that port.
                var socket = new TcpListener(IPAddress.Loopback, 0);
                socket.Start();
                Url = $"http://127.0.0.1:{((IPEndPoint)socket.LocalEndpoint).Port}/";
                socket.Stop();
                listener.Prefixes.Add(Url);
                listener.Start();
                // A background thread does not keep the test process alive.
                new Thread(() =>
                {
                    while (listener.IsListening)
                    {
                        try
                        {
                            var context = listener.GetContext();
                            // Array.Find yields a default tuple when no path matches, so Content
                            // is null and the response is 404.
                            var file = Array.Find(files, f => f.Path == context.Request.Url.AbsolutePath);
                            context.Response.StatusCode = file.Content == null ? 404 : 200;
                            if (file.Content != null) context.Response.OutputStream.Write(file.Content, 0, file.Content.Length);
                            context.Response.Close();
                        }
                        catch (Exception)
                        {
                            // GetContext throws once the listener is closed, which ends the loop.
                            return;
                        }
                    }
                }) { IsBackground = true }.Start();
            }

            public string Url { get; }

            /// <summary>
            /// Closing the listener stops it and releases the thread blocked in GetContext.
            /// </summary>
            public void Dispose() => listener.Close();
        }
    }
}
