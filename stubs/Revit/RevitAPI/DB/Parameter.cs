// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
namespace Autodesk.Revit.DB
{
    /// <summary>A parameter of an element (here all hold element ids).</summary>
    public class Parameter
    {
        private ElementId value;

        internal Parameter(Element element, Definition definition, ElementId id, ElementId value)
        {
            Element = element;
            Definition = definition;
            Id = id;
            this.value = value;
        }

        public ElementId Id { get; }

        public Definition Definition { get; }

        public Element Element { get; }

        public ElementId AsElementId() => value;

        /// <summary>Sets the value (needs an open transaction); the change can trigger updaters.</summary>
        public bool Set(ElementId value)
        {
            var old = this.value;
            Element.Document.Modify(() => this.value = old);
            this.value = value;
            Element.Document.Changed(Element, Id);
            return true;
        }
    }
}
