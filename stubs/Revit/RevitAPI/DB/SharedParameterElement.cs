// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>A shared parameter of a document.</summary>
    public class SharedParameterElement : Element
    {
        private InternalDefinition definition;

        internal SharedParameterElement(Document document, ExternalDefinition external) : base(document, external.Name, BuiltInCategory.INVALID)
        {
            GuidValue = external.GUID;
        }

        public Guid GuidValue { get; }

        public InternalDefinition GetDefinition() => definition;

        /// <summary>Adds the shared parameter of the definition to the document.</summary>
        internal static SharedParameterElement Create(Document document, ExternalDefinition external)
        {
            var element = document.AddElement(new SharedParameterElement(document, external));
            element.definition = new InternalDefinition(external.Name, external.ParameterType, element.Id);
            return element;
        }
    }
}
