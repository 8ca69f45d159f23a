// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.ApplicationServices
{
    /// <summary>The Revit session.</summary>
    public class Application
    {
        private static string signedInUser;
        private static readonly Dictionary<string, DefinitionFile> DefinitionFiles = new Dictionary<string, DefinitionFile>();

        /// <summary>Stand-in: a session; a non-null user name signs that user in (also its login id), null signs nobody in.</summary>
        public Application(string username = null)
        {
            signedInUser = username;
            Username = username ?? Environment.UserName;
            LoginUserId = username ?? "";
            Create = new Creation.Application();
        }

        /// <summary>Whether a user is signed in to Autodesk.</summary>
        public static bool IsLoggedIn => signedInUser != null;

        public string Username { get; }

        public string LoginUserId { get; }

        public string VersionNumber => "2021";

        public LanguageType Language { get; set; } = LanguageType.English_USA;

        public DocumentSet Documents { get; } = new DocumentSet();

        public Creation.Application Create { get; }

        public string SharedParametersFilename { get; set; } = "";

        /// <summary>The shared parameter file named by SharedParametersFilename; null when the name is empty or the file missing.</summary>
        public DefinitionFile OpenSharedParameterFile()
        {
            if (string.IsNullOrEmpty(SharedParametersFilename) || !File.Exists(SharedParametersFilename))
            {
                return null;
            }
            var path = Path.GetFullPath(SharedParametersFilename);
            // A file emptied or made anew since it was last opened starts with no groups.
            if (!DefinitionFiles.TryGetValue(path, out var file) || new FileInfo(path).Length == 0)
            {
                DefinitionFiles[path] = file = new DefinitionFile(path);
            }
            return file;
        }

        /// <summary>A new project holding what the default template gives.</summary>
        public Document NewProjectDocument(UnitSystem unitSystem)
        {
            var document = new Document(this, "Project" + (Documents.Size + 1), false);
            DefaultTemplate.Fill(document);
            Documents.Insert(document);
            return document;
        }

        /// <summary>A new family document.</summary>
        public Document NewFamilyDocument(string templateFileName)
        {
            var document = new Document(this, "Family" + (Documents.Size + 1), true);
            Documents.Insert(document);
            return document;
        }
    }
}
