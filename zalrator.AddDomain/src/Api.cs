/*
 * Checks this add-in's entitlement against a web service. The static constructor sets up a shared
 * HttpClient with identity headers and starts a thread that polls the service. GetAsync requests a
 * path built from the add-in name and the Revit login id, and RunAsync stores the body, or null,
 * in apiResponse and shows timing and result balloons through App.ShowNow. Check and Error both
 * read that shared field. DoThread tries up to ten times, pausing five seconds after each failure,
 * and deserializes the first body it gets as an EntitlementResponse to show its text.
 */
using System;

namespace zalrator.AddDomain
{
    public static class Api
    {
        private const string API_URL = "https://user.example/app/";
        private const string API_ORIGIN = "AddRevit";

        private const string HEADER_HTTPS = "https";
        private const string HEADER_ORIGIN = "origin";
        private const string HEADER_APPID = "appid";
        private const string HEADER_APPVERSION = "appversion";
        private const string HEADER_USERNAME = "username";
        private const string HEADER_USERID = "userid";
        private const string HEADER_MACHINE = "usermachine";
        private const string HEADER_VERSION = "userversion";
        private const string HEADER_LANGUAGE = "userlanguage";
        private const string HEADER_STUDANT = "userstudant";
        private const string HEADER_STUDANT_TRUE = "true";

        /// <summary>
        /// One client is shared by every request, so base address, timeout and headers are set once
        /// in init, before the first request is sent.
        /// </summary>
        static System.Net.Http.HttpClient client = new System.Net.Http.HttpClient();
        /// <summary>
        /// Holds the last response body as a string, or null when the last request failed or has
        /// not finished yet.
        /// </summary>
        static object apiResponse = null;

        static System.Threading.Thread threadApi = null;

        /// <summary>
        /// Runs the first time Api is touched, which happens from App.OnStartup; init must run
        /// first so the polling thread finds the headers already set.
        /// </summary>
        static Api() 
        {
            init();

            try
            {
                if (threadApi == null)
                {
                    threadApi = new System.Threading.Thread(DoThread);
                    threadApi.Start();
                }
            }
            catch { }
        }

        private static void init()
        {
            // The protocol set is picked from the URL's scheme prefix and applies process-wide
            // through ServicePointManager, not just to this client.
            if (API_URL.StartsWith(HEADER_HTTPS))
            {
                System.Net.ServicePointManager.SecurityProtocol =
                System.Net.SecurityProtocolType.Tls |
                System.Net.SecurityProtocolType.Tls11 |
                System.Net.SecurityProtocolType.Tls12;
            } 
            else
            {
                System.Net.ServicePointManager.SecurityProtocol =
                 System.Net.SecurityProtocolType.Ssl3 |
                 System.Net.SecurityProtocolType.Tls;
            }

            client.BaseAddress = new Uri(API_URL);
            // A request that takes longer than five seconds is cancelled, and GetAsync turns the
            // cancellation into a null result.
            client.Timeout = TimeSpan.FromSeconds(5d);
            client.DefaultRequestHeaders.Accept.Clear();
            client.DefaultRequestHeaders.Add(HEADER_ORIGIN, API_ORIGIN);
            client.DefaultRequestHeaders.Add(HEADER_APPID, App.Revit.App());
            client.DefaultRequestHeaders.Add(HEADER_APPVERSION, App.Revit.AppVersion());
            // User name and id headers are only sent when Revit reports a signed-in user; before a
            // UIApplication is captured both read as empty strings.
            if (App.Revit.IsLoggedIn())
            {
                client.DefaultRequestHeaders.Add(HEADER_USERNAME, App.Revit.Username());
                client.DefaultRequestHeaders.Add(HEADER_USERID, App.Revit.UserId());
            }
            client.DefaultRequestHeaders.Add(HEADER_MACHINE, App.Revit.Machine());
            client.DefaultRequestHeaders.Add(HEADER_VERSION, App.Revit.Version());
            client.DefaultRequestHeaders.Add(HEADER_LANGUAGE, App.Revit.Language());

            // The student header is added only when the main window title splits into exactly two
            // parts around "-".
            if(App.Revit.IsStudant())
            {
                client.DefaultRequestHeaders.Add(HEADER_STUDANT, App.Revit.Studant());
            }
        }

        /// <summary>
        /// True once some request has returned a successful body; Error returns the exact opposite.
        /// </summary>
        public static bool Check()
        {
            return apiResponse != null;
        }

        /// <summary>
        /// Being async void, this returns to the caller at the first await, and the caller gets no
        /// task to wait on.
        /// </summary>
        public static async void CheckWait()
        {
            await RunAsync();
        }

        /// <summary>
        /// JavaScriptSerializer fills these properties by name from the JSON body; IsValid is read
        /// as an integer.
        /// </summary>
        [Serializable]
        class EntitlementResponse
        {
            public string UserId { get; set; }
            public string AppId { get; set; }
            public int IsValid { get; set; }
            public string Message { get; set; }
            public OtherResponse[] Other { get; set; }
            /// <summary>
            /// Joins the fields with newlines and adds one "Text Url" line per Other entry; a null
            /// Other adds nothing.
            /// </summary>
            public string AsString()
            {
                string otherText = "";
                
                if( Other != null )
                {
                    foreach (var item in Other)
                    {
                        otherText += item.AsString() + "\n";
                    }
                }

                return UserId + "\n" + AppId + "\n" + IsValid.ToString() + "\n" + Message + "\n" + otherText;
            }
        }

        [Serializable]
        class OtherResponse
        {
            public string Url { get; set; }
            public string Text { get; set; }
            public string AsString()
            {
                return Text + " " + Url;
            }
        }

        public static bool Error()
        {
            return apiResponse == null;
        }

        /// <summary>
        /// The thread only starts this method; after each await the loop goes on wherever the
        /// request completes, so Thread.Sleep blocks that thread.
        /// </summary>
        private static async void DoThread()
        {
            // At most ten attempts, with each failure shown as a balloon and followed by a
            // five-second pause.
            for (int i = 0; i < 10; i++)
            {
                await RunAsync();
                if (Error())
                {
                    App.ShowNow("Error", "https://www.example", false);
                    System.Threading.Thread.Sleep(5000);
                }
                else
                {
                    try
                    {
                        var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                        var response = serializer.Deserialize<EntitlementResponse>(apiResponse.ToString());
                        if( response != null )
                        {
                            App.ShowNow(response.AsString(), "https://www.example", false);
                        }
                    }
                    catch(Exception) { }

                    // Stops after the first successful body, even when deserialization threw or
                    // gave null.
                    break;
                }
            }
        }

        public static async System.Threading.Tasks.Task RunAsync()
        {
            // Elapsed ticks are wrapped in a DateTime only to read seconds and milliseconds, so
            // 1.25 s shows "1:250"; whole minutes are dropped from the text.
            long time = DateTime.Now.Ticks;
            apiResponse = await GetAsync();
            time = DateTime.Now.Ticks - time;
            DateTime date = new DateTime(time);
            string text = "";
            text += date.Second;
            text += ":";
            text += date.Millisecond;
            App.ShowNow(text, "https://www.example", false);

            // After a failure the timing text is shown a second time, because there is no body to
            // show.
            if (apiResponse != null)
            {
                App.ShowNow(apiResponse.ToString(), "https://www.example", false);
            } 
            else
            {
                App.ShowNow(text, "https://www.example", false);
            }
        }

        private static async System.Threading.Tasks.Task<object> GetAsync()
        {
            object result = null;
            try
            {
                // The relative path is "<assembly name>/<login id>" under the base address; before
                // a UIApplication exists the id is empty and the path ends in "/".
                string path = "";
                path += App.Revit.App();
                path += "/";
                path += App.Revit.UserId();

                System.Net.Http.HttpResponseMessage response = await client.GetAsync(path);
                // A non-success status leaves the result null, just like an exception does.
                if (response.IsSuccessStatusCode)
                {
                    result = await response.Content.ReadAsStringAsync();
                }
            }
            catch (Exception)
            {
                result = null;
            }
            return result;
        }
    }
}
