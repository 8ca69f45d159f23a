/*
 * Trims the input, ignores empty strings, checks that the rest parses as a Uri and opens it with
 * Process.Start. Parse and launch errors are ignored.
 */
using System;
using System.Diagnostics;


namespace zalrator.Revit.Api.EvriTia.Extensions
{
    public class UriController
    {
        public static void Open(string uri)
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
