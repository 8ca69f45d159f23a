/*
 * Checks an add-in licence against a remote HTTP endpoint during a Revit session and caches the
 * result. The constructor sets up the shared HttpClient and hooks Revit start-up events. The first
 * event supplies the UIApplication, builds the RevitUser and starts a background thread that calls
 * RunAsync once and then at growing hourly intervals. RunAsync sends identification headers,
 * parses the JSON reply into EntitlementResponse, stores it in a per-add-in .dat file through
 * FileService, and sets apiValid, which IsFull, IsDemo and IsValid read. Check runs per command:
 * it counts uses, tries the cached file and then the last live reply, and offers activation when
 * neither is valid.
 */
using Autodesk.Internal.InfoCenter;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Autodesk.Windows;
using zalrator.Revit.Api.Extensions;
using zalrator.Revit.Api.Services;
using zalrator.Revit.Api.UI;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

namespace zalrator.Revit.Api
{
    /// <summary>
    /// ApiController
    /// </summary>
    public class ApiController : IApiController
    {
        #region Login Application
        /// <summary>
        /// API_ERROR_MAX
        /// </summary>
        private const int API_ERROR_MAX = 10;
        /// <summary>
        /// API_URL
        /// </summary>
        private const string API_URL = "https://add.vendor.example/app/";

        /// <summary>
        /// API_ORIGIN
        /// </summary>
        private const string API_ORIGIN = "add.vendor";
        /// <summary>
        /// HEADER_HTTPS
        /// </summary>
        private const string HEADER_HTTPS = "https";
        /// <summary>
        /// HEADER_ORIGIN
        /// </summary>
        private const string HEADER_ORIGIN = "origin";
        /// <summary>
        /// HEADER_APPID
        /// </summary>
        private const string HEADER_APPID = "appid";
        /// <summary>
        /// HEADER_APPVERSION
        /// </summary>
        private const string HEADER_APPVERSION = "appversion";
        /// <summary>
        /// HEADER_COUNT
        /// </summary>
        private const string HEADER_COUNT = "appcount";

        /// <summary>
        /// HEADER_USERNAME
        /// </summary>
        private const string HEADER_USERNAME = "username";
        /// <summary>
        /// HEADER_USERID
        /// </summary>
        private const string HEADER_USERID = "userid";
        /// <summary>
        /// HEADER_MACHINE
        /// </summary>
        private const string HEADER_MACHINE = "usermachine";
        /// <summary>
        /// HEADER_VERSION
        /// </summary>
        private const string HEADER_VERSION = "userversion";
        /// <summary>
        /// HEADER_LANGUAGE
        /// </summary>
        private const string HEADER_LANGUAGE = "userlanguage";
        /// <summary>
        /// HEADER_STUDENT
        /// </summary>
        private const string HEADER_STUDENT = "userstudent";
        /// <summary>
        /// HEADER_STUDENT_TRUE
        /// </summary>
        private const string HEADER_STUDENT_TRUE = "true";
        /// <summary>
        /// HEADER_ACTIVATE
        /// </summary>
        private const string HEADER_ACTIVATE = "useractivate";

        /// <summary>
        /// UIApplication
        /// </summary>
        private UIApplication uiapp { get; set; }
        /// <summary>
        /// HttpClient
        /// </summary>
        private readonly HttpClient apiClient = new HttpClient();
        /// <summary>
        /// UIControlledApplication
        /// </summary>
        private readonly UIControlledApplication application;
        /// <summary>
        /// Assembly
        /// </summary>
        private readonly Assembly assembly;
        /// <summary>
        /// FileService
        /// </summary>
        private readonly FileService fileService;
        /// <summary>
        /// IRevitUser
        /// </summary>
        private IRevitUser revitUser { get; set; }
        #endregion

        #region Login Api

        /// <summary>
        /// EntitlementResponse
        /// </summary>
        [System.Serializable]
        private class EntitlementResponse
        {
            /// <summary>
            /// UserId
            /// </summary>
            public string UserId { get; set; }
            /// <summary>
            /// AppId
            /// </summary>
            public string AppId { get; set; }
            /// <summary>
            /// IsValid
            /// </summary>
            public int IsValid { get; set; }
            /// <summary>
            /// Message
            /// </summary>
            public string Message { get; set; }
            /// <summary>
            /// Other
            /// </summary>
            public OtherResponse[] Other { get; set; }

            /// <summary>
            /// AsString
            /// </summary>
            /// <returns></returns>
            public string AsString()
            {
                // Builds newline-separated text, with one line per Other entry; e.g. UserId "u1",
                // AppId "a", IsValid 1, Message "ok" and one entry {Text "t", Url "x"} give
                // "u1\na\n1\nok\nt x\n". A null Other adds nothing after Message.
                string other = "";
                if (Other != null)
                {
                    foreach (var response in Other)
                    {
                        other += response.AsString() + "\n";
                    }
                }
                return UserId + "\n" + AppId + "\n" + IsValid + "\n" + Message + "\n" + other;
            }
        }

        /// <summary>
        /// OtherResponse
        /// </summary>
        [System.Serializable]
        private class OtherResponse
        {
            /// <summary>
            /// Url
            /// </summary>
            public string Url { get; set; }
            /// <summary>
            /// Text
            /// </summary>
            public string Text { get; set; }
            /// <summary>
            /// AsString
            /// </summary>
            /// <returns></returns>
            public string AsString()
            {
                // Text and Url joined by one space, so a null Text yields " x".
                return Text + " " + Url;
            }
        }

        /// <summary>
        /// FileService
        /// </summary>
        /// <returns></returns>
        public IFileService GetFileService()
        {
            return this.fileService;
        }

        /// <summary>
        /// Raw body string of the last GetResponseAsync, or null when that request threw or got a
        /// non-success status. Each RunAsync overwrites it, so a failed refresh also clears an
        /// earlier good reply.
        /// </summary>
        private object apiResponse;
        /// <summary>
        /// Counts request exceptions, JSON parse failures, invalid Check results and activation
        /// attempts. It is never decreased here, so reaching API_ERROR_MAX blocks Check until the
        /// class is created again.
        /// </summary>
        private int apiError = 0;
        /// <summary>
        /// Licence state from the last applied reply: positive means full, negative means demo,
        /// zero means not valid. validReset sets it back to zero.
        /// </summary>
        private int apiValid = 0;
        /// <summary>
        /// The single polling thread. StartAutoCheck creates it only while it is null, so repeated
        /// Start calls do not add threads.
        /// </summary>
        private Thread threadApiLoop;
        #endregion

        #region General
        /// <summary>
        /// ApiController
        /// </summary>
        /// <param name="application"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ApiController(UIControlledApplication application)
        {
            this.application = application;
            // NoInlining keeps the JIT from folding this constructor into its caller, so
            // GetCallingAssembly reports the assembly that creates the controller. That assembly's
            // name and version become the app id, the app version and the cache file name.
            this.assembly = Assembly.GetCallingAssembly();
            this.fileService = new FileService(this.assembly);
            // The client is configured before the events are hooked, so BaseAddress and Timeout
            // are set before any event can lead to a request.
            InitializeApiConfiguration();
            AddUIApplicationEvents();
        }
        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // revitUser is null until UpdateUIApplication has run, so this needs Revit start-up to
            // have reached one of the hooked events.
            return string.Format("{0} {1}", this.revitUser.ToString(), apiResponse);
        }
        #endregion

        #region UIApplication
        /// <summary>
        /// AddUIApplicationEvents
        /// </summary>
        private void AddUIApplicationEvents()
        {
            // Both events lead to UpdateUIApplication, which acts only on the first call.
            // Whichever of the two fires first supplies the UIApplication.
            application.ControlledApplication.ApplicationInitialized += OnApplicationInitialized;
            application.ControlledApplication.ProgressChanged += OnProgressChanged;
        }
        /// <summary>
        /// OnApplicationInitialized
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnApplicationInitialized(object sender, ApplicationInitializedEventArgs e)
        {
            // Removes the ProgressChanged handler here too, so it cannot run again after
            // initialization.
            this.application.ControlledApplication.ProgressChanged -= OnProgressChanged;
            var application = sender as Autodesk.Revit.ApplicationServices.Application;
            UpdateUIApplication(new UIApplication(application));
        }
        /// <summary>
        /// OnProgressChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The handler removes itself on its first call, so later progress updates do not reach
            // this code.
            this.application.ControlledApplication.ProgressChanged -= OnProgressChanged;
            var application = sender as Autodesk.Revit.ApplicationServices.Application;
            UpdateUIApplication(new UIApplication(application));
        }
        /// <summary>
        /// UpdateUIApplication
        /// </summary>
        /// <param name="uIApplication"></param>
        public void UpdateUIApplication(UIApplication uIApplication)
        {
            // Only the first call sets uiapp. Later calls, including direct calls to this public
            // method, are ignored, so the user object and the polling thread are created once.
            if (this.uiapp == null)
            {
                this.uiapp = uIApplication;
                this.revitUser = new RevitUser(this.uiapp, this.assembly);
                Start();
            }
        }
        #endregion

        #region API Login
        /// <summary>
        /// InitializeApiConfiguration
        /// </summary>
        private void InitializeApiConfiguration()
        {
            // API_URL starts with "https", so the first branch runs. It ORs TLS 1.1 and 1.2 into
            // the process-wide ServicePointManager setting, which applies to the whole Revit
            // process and not only to this client.
            if (API_URL.StartsWith(HEADER_HTTPS))
            {
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            else
            {
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls;
            }
            // Relative URLs built in GetResponseAsync resolve against this base. A request running
            // longer than 8 seconds throws, which GetResponseAsync catches and counts as an error.
            apiClient.BaseAddress = new Uri(API_URL);
            apiClient.Timeout = TimeSpan.FromSeconds(8);
        }
        /// <summary>
        /// UpdateApiCondiguration
        /// </summary>
        private void UpdateApiCondiguration()
        {
            // Headers are rebuilt before every request, and DefaultRequestHeaders.Add appends
            // rather than replaces. Clearing first stops values from piling up across calls.
            apiClient.DefaultRequestHeaders.Clear();
            apiClient.DefaultRequestHeaders.Accept.Clear();
            apiClient.DefaultRequestHeaders.Add(HEADER_ORIGIN, API_ORIGIN);
            apiClient.DefaultRequestHeaders.Add(HEADER_APPID, revitUser.App());
            apiClient.DefaultRequestHeaders.Add(HEADER_APPVERSION, revitUser.AppVersion());
            // User name and id headers are sent only while a user is logged in to Revit.
            if (revitUser.IsLoggedIn())
            {
                apiClient.DefaultRequestHeaders.Add(HEADER_USERNAME, revitUser.Username());
                apiClient.DefaultRequestHeaders.Add(HEADER_USERID, revitUser.UserId());
            }

            apiClient.DefaultRequestHeaders.Add(HEADER_MACHINE, revitUser.Machine());
            apiClient.DefaultRequestHeaders.Add(HEADER_VERSION, revitUser.Version());
            apiClient.DefaultRequestHeaders.Add(HEADER_LANGUAGE, revitUser.Language());

            // The student header is added only when the window title splits into exactly two parts
            // (see RevitUser.IsStudent).
            if (revitUser.IsStudent())
            {
                apiClient.DefaultRequestHeaders.Add(HEADER_STUDENT, revitUser.Student());
            }

            // GetActivateCode empties the stored code, so an entered code travels with exactly one
            // request.
            if (HasActivateCode())
            {
                apiClient.DefaultRequestHeaders.Add(HEADER_ACTIVATE, GetActivateCode());
            }
            // Number of Check calls since the last parsed reply. E.g. three commands run while
            // offline send "3" on the next request, then RunAsync calls CountClear.
            apiClient.DefaultRequestHeaders.Add(HEADER_COUNT, CountGet());
        }
        /// <summary>
        /// GetResponseAsync
        /// </summary>
        /// <returns></returns>
        private async Task<object> GetResponseAsync()
        {
            object content = null;
            try
            {
                // Header building sits inside the try, so failures there also count as an error
                // and return null.
                UpdateApiCondiguration();
                // The relative path is "<assembly name>/<login user id>"; e.g. App "Tools" and
                // user "ABC" request API_URL + "Tools/ABC". With no user id the path ends in "/".
                var url = revitUser.App() + "/" + revitUser.UserId();
                HttpResponseMessage response = await apiClient.GetAsync(url);
                // A non-success status returns null without counting an error. Only thrown
                // exceptions call AddError.
                if (response.IsSuccessStatusCode)
                {
                    content = await response.Content.ReadAsStringAsync();
                };
            }
            catch (Exception)
            {
                AddError();
                content = null;
            }
            return content;
        }

        /// <summary>
        /// RunAsync
        /// </summary>
        /// <returns></returns>
        private async Task RunAsync()
        {
            // The result is assigned even when it is null, so a failed request replaces the
            // previous reply.
            apiResponse = await GetResponseAsync();
            if (apiResponse != null)
            {
                // Only a reply that parses is cached and applied. An unparsable body stays in
                // apiResponse but changes neither apiValid nor the file.
                var response = CheckJsonResponse(apiResponse.ToString());
                if (response != null)
                {
                    // The file is written before the state is applied, so a later Check can read
                    // this reply through FileApiGet even when offline.
                    FileApiCreate(apiResponse.ToString());
                    apiValid = response.IsValid;
                    IsFull();
                    // Handles the reply's Other entries whose text is blank or "..", unless
                    // downloads have been turned off.
                    DownloadTry(response);
                    // The server has now received the use count, so it starts again from zero.
                    CountClear();
                }
            }
        }

        /// <summary>
        /// RunWait
        /// </summary>
        private void RunWait()
        {
            // Blocks the caller until RunAsync ends. Running inside Task.Run keeps the awaits from
            // resuming on the caller's context, so a wait on the Revit UI thread does not stall on
            // its own continuations.
            var sw = Stopwatch.StartNew();
            Task.Run(async () =>
            {
                await RunAsync();
            })
            .GetAwaiter()
            .GetResult();
            sw.Stop();
            Console.WriteLine($"RunWait: {sw.ElapsedMilliseconds}");
        }
        /// <summary>
        /// RunWithOutWait
        /// </summary>
        private void RunWithOutWait()
        {
            // Fire-and-forget: returns at once and the stopwatch only measures scheduling.
            // apiResponse, apiValid and the cache file change whenever the reply arrives.
            var sw = Stopwatch.StartNew();
            Task.Run(async () =>
            {
                await RunAsync();
            });
            sw.Stop();
            Console.WriteLine($"RunWithOutWait: {sw.ElapsedMilliseconds}");
        }

        #endregion

        #region Button Commands
        /// <summary>
        /// Start
        /// </summary>
        public void Start()
        {
            StartAutoCheck();
        }
        /// <summary>
        /// Command
        /// </summary>
        public void Command()
        {
            // Clears the first-open flag, so server messages stay hidden until CheckFirstOpenReset
            // sets it again.
            firstOpen = false;
        }
        /// <summary>
        /// Finish
        /// </summary>
        public void Finish()
        {
            // Downloads are turned off before the last request, so that reply can still update
            // state and the cache but fetches no files.
            DownloadDisable();
            RunWithOutWait();
        }
        /// <summary>
        /// StartAutoCheck
        /// </summary>
        private void StartAutoCheck()
        {
            try
            {
                // Creating the thread only once makes repeated Start calls harmless. Any exception
                // from creating or starting it is swallowed.
                if (threadApiLoop == null)
                {
                    threadApiLoop = new Thread(ThreadAutoCheck);
                    threadApiLoop.Start();
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// ThreadAutoCheck
        /// </summary>
        private async void ThreadAutoCheck()
        {
            // Waits a random 0–499 ms before the first request.
            Thread.Sleep(new Random().Next(500));
            // At start only logged-in users are checked. FileApiVerify then reapplies the cached
            // file with messages hidden.
            if (revitUser.IsLoggedIn())
            {
                await RunAsync();
                FileApiVerify();
            }
            // 100 rounds. Round i sleeps 60·i + 60 minutes plus a random 0–59, so i=0 waits 60–119
            // min, i=1 120–179 min and i=2 180–239 min.
            for (int i = 0; i < 100; i++)
            {
                Thread.Sleep(TimeSpan.FromMinutes(60 * i + 60 + new Random().Next(60)));
                // A request is sent only if Check ran since the last parsed reply, that is, if the
                // add-in was used in the meantime.
                if (revitUser.IsLoggedIn() && CountHas())
                {
                    await RunAsync();
                }
            }
        }
        #endregion
        #region Download

        /// <summary>
        /// Once true, DownloadTry does nothing. Finish sets it, and so does the first reply that
        /// carries a non-null Other list.
        /// </summary>
        private bool downloadIgnore = false;
        private void DownloadDisable()
        {
            downloadIgnore = true;
        }
        private void DownloadTry(EntitlementResponse entitlementResponse)
        {
            if (downloadIgnore) return;
            try
            {
                if (entitlementResponse.Other != null)
                {
                    foreach (var otherResponse in entitlementResponse.Other)
                    {
                        // A blank text downloads to bundle path 1 and ".." to bundle path 0; other
                        // texts are only messages. Show skips these same two texts, so such
                        // entries never appear as balloons. A null Text throws here, the catch
                        // ends the loop, and downloads stay enabled.
                        var text = otherResponse.Text.Trim();
                        if (text == "")
                        {
                            var path = fileService.GetBundlePath(1);
                            DownloadController.DownloadFile(otherResponse.Url, path);
                        }
                        else
                        if (text == "..")
                        {
                            var path = fileService.GetBundlePath(0);
                            DownloadController.DownloadFile(otherResponse.Url, path);
                        }
                    }
                    // Set even when no entry matched, so only the first reply with an Other list
                    // can trigger downloads.
                    downloadIgnore = true;
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region File Api
        /// <summary>
        /// FileName
        /// </summary>
        /// <returns></returns>
        private string FileApiName() => revitUser.App() + ".dat";
        /// <summary>
        /// FileApi
        /// </summary>
        private void FileApiCreate(string data)
        {
            // The cache name is the assembly name plus ".dat", e.g. "Tools.dat". How it is stored
            // is up to FileService.
            var fileName = FileApiName();
            fileService.SetFileCheck(fileName, data);
        }
        private string FileApiGet()
        {
            var fileName = FileApiName();
            return fileService.GetFileCheck(fileName);
        }

        private void FileApiVerify()
        {
            // Forces firstOpen off so the cached messages are not shown, then restores it so the
            // next Check can still show them.
            var temp = this.firstOpen;
            this.firstOpen = false;
            VerifyResponse(FileApiGet());
            this.firstOpen = temp;
        }

        /// <summary>
        /// Returns true when the json parses and its IsValid is non-zero. It always sets apiValid
        /// from the parsed reply, so an invalid cached file also overwrites a valid live state.
        /// </summary>
        private bool VerifyResponse(string json)
        {
            if (json != null)
            {
                var response = CheckJsonResponse(json);
                if (response != null)
                {
                    // Messages are shown only on the first call after CheckFirstOpenReset, because
                    // CheckFirstOpen consumes the flag.
                    if (CheckFirstOpen())
                    {
                        if (response.Other != null)
                        {
                            foreach (var item in response.Other)
                            {
                                // Each Other entry becomes a balloon linking to its Url. Blank and
                                // ".." texts are dropped inside Show.
                                Show(item.Text, item.Url);
                            }
                        }
                        Show(response.Message);
                    }
                    apiValid = response.IsValid;
                    IsFull();

                    if (IsValid())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion

        #region Count
        /// <summary>
        /// Check
        /// </summary>
        /// <returns></returns>
        public bool Check()
        {
            // Runs per command. Each refusal path shows a message in Brazilian Portuguese or
            // English, following the Revit language.
            if (!revitUser.IsLoggedIn())
            {
                if (revitUser.IsLanguageBrazilian())
                {
                    Show("Faça login na sua conta da Autodesk para usar este addin.");
                }
                else
                {
                    Show("Log in your Autodesk account to use this addin.");
                }
                return false;
            }
            // After 10 counted errors every call is refused, since apiError never goes down.
            if (HasToManyError())
            {
                if (revitUser.IsLanguageBrazilian())
                {
                    Show("Temos um problema!\nReinicie o Revit!");
                }
                else
                {
                    Show("We have some problem!\nPlease restart the Revit!");
                }
                return false;
            }

            // The use is counted before any request, so the count sent includes this call.
            CountAdd();
            // The command blocks only when no reply exists yet this session and the state is
            // invalid. The wait is bounded by the 8-second timeout.
            if (ResponseIsNull() && !IsValid())
            {
                RunWait();
            }
            // Every call that still has an invalid state adds an error, so ten invalid checks also
            // lead to the restart message.
            if (!IsValid())
            {
                AddError();
            }

            // The cached file is tried first. A valid cached reply lets Check succeed offline, and
            // its IsValid decides the state.
            if(VerifyResponse(FileApiGet()))
            {
                return true;
            }

            // Fallback to the live reply, used when the cache file is missing, unparsable or
            // invalid.
            if (ResponseIsNotNull())
            {
                if(VerifyResponse(apiResponse.ToString()))
                {
                    return true;
                }

                // Online but not valid: the licence-over message is shown, then the activation
                // dialog. Even a successful activation returns false here, and the reset below
                // zeroes apiValid. The next Check then reads the new reply, which RunAsync cached
                // during activation.
                MessageShowOnline();

                Activate();
            }
            else
            {
                // No reply at all: the offline message appears only if the first-open flag is
                // still set.
                MessageShowOffline();
            }
            // Re-enables messages for the next call and zeroes apiValid, so the next Check
            // re-derives the state from the file or the reply.
            CheckFirstOpenReset();
            return false;
        }

        private void MessageShowOnline()
        {
            if (revitUser.IsLanguageBrazilian())
            {
                Show("Sua licença de uso acabou!");
            }
            else
            {
                Show("Your license is over!");
            }
        }
        private void MessageShowOffline()
        {
            // Consumes the first-open flag, so repeated offline Checks show this message once per
            // reset.
            if (CheckFirstOpen())
            {
                if (revitUser.IsLanguageBrazilian())
                {
                    Show("Temos um problema!\nVocê está online?\nPor favor, tente novamente!");
                }
                else
                {
                    Show("We have a problem!\nAre you Online?\nPlease try again!");
                }
            }
        }

        #endregion

        #region Activate

        private void CheckActivateCode(string code)
        {
            // Clears the flag and the state, so the new reply's messages show and apiValid comes
            // only from that reply.
            CheckFirstOpenReset();
            // The code is stored here and taken by UpdateApiCondiguration on the very next
            // request.
            SetActivateCode(code);
            if (HasActivateCode())
            {
                RunWait();
                if (ResponseIsNotNull())
                {
                    // VerifyResponse applies the reply. Its result is only written to the console;
                    // callers read IsValid afterwards.
                    if (VerifyResponse(apiResponse.ToString()))
                    {
                        Console.WriteLine($"Activate: {IsValid()}");
                    }
                }
            }
        }

        /// <summary>
        /// Activate
        /// </summary>
        public bool Activate()
        {
            if (!revitUser.IsLoggedIn())
            {
                if (revitUser.IsLanguageBrazilian())
                {
                    Show("Faça login na sua conta da Autodesk para usar este addin.");
                }
                else
                {
                    Show("Log in your Autodesk account to use this addin.");
                }
                return false;
            }
            if (CanActivate())
            {
                // A full licence gets no dialog and returns false.
                if (IsFull()) return false;
                var title = "";
                var text = "";
                if (revitUser.IsLanguageBrazilian())
                {
                    title = revitUser.App() + " - " + revitUser.AppVersion();
                    text = "Insira o seu código de ativação!";
                }
                else
                {
                    title = revitUser.App() + " - " + revitUser.AppVersion();
                    text = "Insert your activation code!";
                }
                // Modal dialog. Its Text property returns the password box content.
                var dialogUserPasswordBox = new UserPasswordBox(fileService, title, text);
                dialogUserPasswordBox.ShowDialog();
                if (dialogUserPasswordBox.DialogResult == true)
                {
                    var key = dialogUserPasswordBox.Text;
                    // Each submitted code counts as an error, so repeated activation attempts move
                    // toward the limit of 10.
                    AddError();
                    CheckActivateCode(key);
                    // True when the activation reply marked the licence full or demo.
                    return IsValid();
                }
            }
            return false;
        }

        private bool CanActivate()
        {
            return true;
        }

        /// <summary>
        /// An empty string means no code is waiting to be sent.
        /// </summary>
        private string activateCode = "";
        private void SetActivateCode(string activate)
        {
            this.activateCode = activate;
        }
        private bool HasActivateCode() => activateCode != "";
        /// <summary>
        /// Read-once: returns the pending code and empties it.
        /// </summary>
        private string GetActivateCode()
        {
            var activate = this.activateCode;
            this.activateCode = "";
            return activate;
        }
        #endregion

        #region Count Api
        /// <summary>
        /// Count
        /// </summary>
        int count = 0;
        /// <summary>
        /// Count as text for the appcount header.
        /// </summary>
        private string CountGet() => count.ToString();
        private bool CountHas() => count != 0;
        private void CountAdd()
        {
            count++;
        }
        private void CountClear()
        {
            count = 0;
        }
        #endregion

        /// <summary>
        /// One-shot flag that gates server and offline messages. CheckFirstOpen consumes it,
        /// CheckFirstOpenReset sets it, and Command clears it.
        /// </summary>
        private bool firstOpen = true;

        private bool CheckFirstOpen()
        {
            // Returns true once, then false until the flag is set again.
            if (firstOpen) { firstOpen = false; return true; }
            return false;
        }
        private void CheckFirstOpenReset()
        {
            firstOpen = true;
            validReset();
        }

        /// <summary>
        /// IsFull
        /// </summary>
        /// <returns></returns>
        public bool IsFull()
        {
            // Positive only, e.g. apiValid 1 is full and valid, while -1 is demo and valid but not
            // full.
            return apiValid > 0;
        }
        /// <summary>
        /// IsDemo
        /// </summary>
        /// <returns></returns>
        public bool IsDemo()
        {
            return apiValid < 0;
        }
        /// <summary>
        /// IsValid
        /// </summary>
        /// <returns></returns>
        public bool IsValid()
        {
            // Any non-zero state counts as valid, so demo passes IsValid.
            return apiValid != 0;
        }
        /// <summary>
        /// Reset
        /// </summary>
        private void validReset()
        {
            apiValid = 0;
        }

        /// <summary>
        /// ResponseIsNull
        /// </summary>
        /// <returns></returns>
        private bool ResponseIsNull()
        {
            return apiResponse == null;
        }
        /// <summary>
        /// ResponseIsNotNull
        /// </summary>
        /// <returns></returns>
        private bool ResponseIsNotNull()
        {
            return !ResponseIsNull();
        }
        private bool HasToManyError()
        {
            // True from the tenth counted error onward.
            return apiError >= API_ERROR_MAX;
        }
        private void AddError()
        {
            apiError++;
        }
        /// <summary>
        /// Show
        /// </summary>
        /// <param name="text"></param>
        public void Show(string text)
        {
            Show(text, "https://vendor.example");
        }

        /// <summary>
        /// Show
        /// </summary>
        /// <param name="text"></param>
        /// <param name="uri"></param>
        public void Show(string text, string uri)
        {
            bool isModerator = false;
            // A null text shows nothing. After trimming and tag stripping, an empty or ".." result
            // adds no balloon.
            if (text == null) return;
            text = text.Trim();
            text = CheckMessage(text, uri);
            if (text == "") return;
            if (text == "..") return;
            ResultItem result1 = new ResultItem();
            // The balloon category is the last dot-separated part of the assembly name, e.g.
            // "Tools.Walls" gives "Walls".
            var strs = revitUser.App().Split(new char[] { '.' });
            string category = strs[strs.Length - 1];
            result1.Category = category;
            result1.Title = text;
            result1.IsFavorite = isModerator;
            try
            {
                // An empty or malformed uri makes the Uri constructor throw. The exception is
                // swallowed and the balloon has no link.
                result1.Uri = new System.Uri(uri);
            }
            catch
            {
            }
            // Shows the item as an InfoCenter balloon in the Revit UI.
            ComponentManager.InfoCenterPaletteManager.ShowBalloon(result1);
        }
        private void ShowMessage(string text, string uri)
        {
            // The dialog title uses the same last-segment category as Show.
            var strs = revitUser.App().Split(new char[] { '.' });
            string category = strs[strs.Length - 1];
            var dialogUserDialogBox = new UserDialogBox(fileService, category, text, uri);
            dialogUserDialogBox.ShowDialog();
        }

        private string CheckMessage(string text, string uri = "")
        {
            // Removes every "<...>" tag. If any tag is "m" (any case), the stripped text opens in
            // a modal dialog and "" is returned, so Show adds no balloon. E.g. "<m>Renew" opens a
            // dialog with "Renew", "<b>Hi</b>" returns "Hi", and "</m>" reads as "/m", which does
            // not match.
            string pattern = @"<[^>]*>";
            var regex = new Regex(pattern, RegexOptions.Compiled);
            var matches = regex.Matches(text);
            var newText = regex.Replace(text, string.Empty);
            foreach (var match in matches)
            {
                var tag = match.ToString().TrimStart(new char[] { '<' }).TrimEnd(new char[] { '>' });
                if (tag.ToLower() == "m")
                {
                    ShowMessage(newText, uri);
                    return "";
                }
            }
            return newText;
        }

        /// <summary>
        /// Returns null and counts an error when the JSON does not parse. A body of "null" also
        /// returns null, without an error.
        /// </summary>
        private EntitlementResponse CheckJsonResponse(string response)
        {
            try
            {
                var deserialize = new JavaScriptSerializer();
                var apiResponse = deserialize.Deserialize<EntitlementResponse>(response);
                if (apiResponse != null)
                {
                    return apiResponse;
                }
            }
            catch (Exception)
            {
                AddError();
            }
            return null;
        }
    }
}
