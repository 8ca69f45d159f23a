/*
 * Builds Revit contextual help for a ribbon item. It uses a CHM file when the name resolves to a
 * file near the assembly, and URL help when the name starts with http. Returns null when neither
 * applies or the ContextualHelp constructor throws.
 */
using Autodesk.Revit.UI;
using System;

namespace zalrator.Revit.Api.EvriTia.Extensions
{
    public class RibbonController
    {
        public static ContextualHelp GetFileHelp(string name)
        {
            string file = FileController.GetFilePath(name);
            ContextualHelp contextualHelp = null;
            try
            {
                if (file != null)
                {
                    contextualHelp = new ContextualHelp(ContextualHelpType.ChmFile, file);
                }
                else if (name.StartsWith("http"))
                {
                    contextualHelp = new ContextualHelp(ContextualHelpType.Url, name);
                }
                return contextualHelp;
            }
            catch (Exception) { }
            return null;
        }
    }
}
