// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>The parameter bindings of a document.</summary>
    public class BindingMap
    {
        private readonly Document document;
        private readonly List<KeyValuePair<InternalDefinition, ElementBinding>> entries = new List<KeyValuePair<InternalDefinition, ElementBinding>>();

        internal BindingMap(Document document)
        {
            this.document = document;
        }

        public bool Contains(Definition key) => entries.Any(entry => Matches(entry.Key, key));

        /// <summary>Binds the definition (an external one becomes a shared parameter of the document); false when already bound.</summary>
        public bool Insert(Definition key, Binding item, BuiltInParameterGroup parameterGroup)
        {
            if (!(item is ElementBinding binding) || Contains(key))
            {
                return false;
            }
            // Throws when no transaction is open.
            document.Modify(() => { });
            var definition = key as InternalDefinition;
            if (key is ExternalDefinition external)
            {
                var shared = document.Elements.OfType<SharedParameterElement>().FirstOrDefault(e => e.GuidValue == external.GUID) ?? SharedParameterElement.Create(document, external);
                definition = shared.GetDefinition();
            }
            var entry = new KeyValuePair<InternalDefinition, ElementBinding>(definition, binding);
            entries.Add(entry);
            var added = document.Elements.Select(e => AddParameter(e, entry)).Where(p => p != null).ToList();
            document.Modify(() =>
            {
                entries.Remove(entry);
                added.ForEach(p => p.Element.Parameters.Remove(p));
            });
            return true;
        }

        public DefinitionBindingMapIterator ForwardIterator() => new DefinitionBindingMapIterator(entries.ToList());

        /// <summary>Gives a new element the parameters bound to its category.</summary>
        internal void AddBoundParameters(Element element) => entries.ForEach(entry => AddParameter(element, entry));

        private static Parameter AddParameter(Element element, KeyValuePair<InternalDefinition, ElementBinding> entry)
        {
            if (!entry.Value.Applies(element))
            {
                return null;
            }
            return element.AddParameter(entry.Key, entry.Key.Id, ElementId.InvalidElementId);
        }

        /// <summary>Whether the bound definition is the key: same id, or for an external key the shared parameter of its Guid.</summary>
        private bool Matches(InternalDefinition bound, Definition key) => key is ExternalDefinition external
            ? (document.GetElement(bound.Id) as SharedParameterElement)?.GuidValue == external.GUID
            : bound.Id == (key as InternalDefinition)?.Id;
    }

    /// <summary>Walks the bindings of a BindingMap.</summary>
    public class DefinitionBindingMapIterator
    {
        private readonly List<KeyValuePair<InternalDefinition, ElementBinding>> entries;
        private int index = -1;

        internal DefinitionBindingMapIterator(List<KeyValuePair<InternalDefinition, ElementBinding>> entries)
        {
            this.entries = entries;
        }

        public Definition Key => entries[index].Key;

        public object Current => entries[index].Value;

        public void Reset() => index = -1;

        public bool MoveNext() => ++index < entries.Count;
    }
}
