// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>The groups of a shared parameter file.</summary>
    public class DefinitionGroups
    {
        private readonly List<DefinitionGroup> groups = new List<DefinitionGroup>();
        private readonly DefinitionFile file;

        internal DefinitionGroups(DefinitionFile file)
        {
            this.file = file;
        }

        public DefinitionGroup get_Item(string name) => groups.FirstOrDefault(g => g.Name == name);

        public DefinitionGroup Create(string name)
        {
            if (string.IsNullOrEmpty(name) || get_Item(name) != null)
            {
                throw new Exceptions.ArgumentException("The group name is empty or already in use.");
            }
            var group = new DefinitionGroup(file, name);
            groups.Add(group);
            File.AppendAllText(file.Filename, "GROUP\t" + groups.Count + "\t" + name + Environment.NewLine);
            return group;
        }
    }

    /// <summary>A group of shared parameter definitions.</summary>
    public class DefinitionGroup
    {
        internal DefinitionGroup(DefinitionFile file, string name)
        {
            Name = name;
            Definitions = new Definitions(file, this);
        }

        public string Name { get; }

        public Definitions Definitions { get; }
    }
}
