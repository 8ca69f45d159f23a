// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>The definition of a parameter.</summary>
    public abstract class Definition
    {
        internal Definition(string name, ParameterType parameterType)
        {
            Name = name;
            ParameterType = parameterType;
        }

        public string Name { get; }

        public ParameterType ParameterType { get; }
    }

    /// <summary>A parameter definition inside a document.</summary>
    public class InternalDefinition : Definition
    {
        internal InternalDefinition(string name, ParameterType parameterType, ElementId id) : base(name, parameterType)
        {
            Id = id;
        }

        public ElementId Id { get; }
    }

    /// <summary>A definition of a shared parameter file.</summary>
    public class ExternalDefinition : Definition
    {
        internal ExternalDefinition(ExternalDefinitionCreationOptions options) : base(options.Name, options.Type)
        {
            GUID = options.GUID == Guid.Empty ? Guid.NewGuid() : options.GUID;
            Description = options.Description;
            Visible = options.Visible;
        }

        public Guid GUID { get; }

        public string Description { get; }

        public bool Visible { get; }
    }
}
