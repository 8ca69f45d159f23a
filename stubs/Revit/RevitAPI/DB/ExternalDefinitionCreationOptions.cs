// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>What a new shared parameter definition is made of.</summary>
    public class ExternalDefinitionCreationOptions
    {
        public ExternalDefinitionCreationOptions(string name, ParameterType type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; set; }

        public ParameterType Type { get; set; }

        public Guid GUID { get; set; }

        public string Description { get; set; } = "";

        public bool Visible { get; set; } = true;
    }
}
