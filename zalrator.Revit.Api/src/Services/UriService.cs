/*
 * Instance version of the URI opener. It trims the input, skips empty strings, checks that the
 * rest parses as a Uri and hands it to Process.Start; parse and launch errors are ignored.
 */
using System;
using System.Diagnostics;


namespace zalrator.Revit.Api.Services
{
    public class UriService
    {
        public void Open(string uri)
        {
            uri = uri.Trim();
            if (uri == "") return;
            try
            {
                new Uri(uri);
                Process.Start(uri);
            }
            catch { return; }
        }
    }
}
