// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>The definitions of a group.</summary>
    public class Definitions
    {
        private readonly List<Definition> definitions = new List<Definition>();
        private readonly DefinitionFile file;
        private readonly DefinitionGroup group;

        internal Definitions(DefinitionFile file, DefinitionGroup group)
        {
            this.file = file;
            this.group = group;
        }

        public Definition get_Item(string name) => definitions.FirstOrDefault(d => d.Name == name);

        public Definition Create(ExternalDefinitionCreationOptions options)
        {
            if (string.IsNullOrEmpty(options.Name) || get_Item(options.Name) != null)
            {
                throw new Exceptions.ArgumentException("The definition name is empty or already in use.");
            }
            var definition = new ExternalDefinition(options);
            definitions.Add(definition);
            // Names the group rather than giving its number and leaves out the data category and
            // user-modifiable columns that Revit writes in each PARAM line.
            File.AppendAllText(file.Filename, string.Join("\t", "PARAM", definition.GUID, definition.Name, definition.ParameterType, group.Name,
                options.Visible ? 1 : 0, options.Description) + Environment.NewLine);
            return definition;
        }
    }
}
