/*
 * Reads single string settings from a JSON file named after the assembly, the assembly name plus
 * .json, located through FileController.GetFile. The file is read as a flat object of string
 * values. A missing file, a missing key or a parse failure yields the supplied default.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace zalrator.Revit.Api.EvriTia.Extensions
{
    public class JsonController
    {
        private static string GetJsonConfig(string key, string defaultConfig = "")
        {
            return GetJsonName(FileController.GetAssemblyName(), key, defaultConfig);
        }

        private static string GetJsonName(string name, string key, string defaultConfig = "")
        {
            string jsonConfig = FileController.GetFile(name + ".json");

            string text = defaultConfig;
            if (jsonConfig is object)
            {
                try
                {
                    var dict = new JavaScriptSerializer().Deserialize<Dictionary<string, string>>(jsonConfig);
                    if (dict.ContainsKey(key))
                    {
                        text = dict[key];
                    }
                }
                catch (Exception) { }
            }

            return text;
        }
    }
}
