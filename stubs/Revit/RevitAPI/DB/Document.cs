// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using System;
using System.Collections.Generic;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.DB
{
    /// <summary>A Revit project or family document.</summary>
    public class Document
    {
        private readonly SortedDictionary<int, Element> elements = new SortedDictionary<int, Element>();
        private readonly Dictionary<(int Element, int Face), ElementId> paints = new Dictionary<(int, int), ElementId>();
        private int nextId = 300000;

        internal Document(Application application, string title, bool isFamilyDocument)
        {
            Application = application;
            Title = title;
            IsFamilyDocument = isFamilyDocument;
            ParameterBindings = new BindingMap(this);
        }

        public Application Application { get; }

        public string Title { get; }

        public bool IsFamilyDocument { get; }

        public View ActiveView { get; internal set; }

        public ProjectInfo ProjectInformation { get; internal set; }

        public Settings Settings { get; } = new Settings();

        public BindingMap ParameterBindings { get; }

        /// <summary>The transaction open in this document, if any.</summary>
        internal Transaction OpenTransaction { get; set; }

        /// <summary>Transaction groups open in this document, innermost on top.</summary>
        internal Stack<TransactionGroup> OpenGroups { get; } = new Stack<TransactionGroup>();

        /// <summary>True while the template fills the document (changes need no transaction).</summary>
        internal bool Loading { get; set; }

        internal IEnumerable<Element> Elements => elements.Values;

        public Element GetElement(ElementId id) => id != null && elements.TryGetValue(id.IntegerValue, out var element) ? element : null;

        public void Paint(ElementId elementId, Face face, ElementId materialId)
        {
            if (!(GetElement(materialId) is Material))
            {
                throw new Exceptions.ArgumentException("The material id is not a material of this document.");
            }
            SetPaint(elementId, face, materialId);
        }

        public void RemovePaint(ElementId elementId, Face face) => SetPaint(elementId, face, null);

        public bool IsPainted(ElementId elementId, Face face) => paints.ContainsKey(Key(elementId, face));

        public ElementId GetPaintedMaterial(ElementId elementId, Face face) => paints.TryGetValue(Key(elementId, face), out var id) ? id : ElementId.InvalidElementId;

        public void Regenerate()
        {
        }

        /// <summary>Records an undo step of a model change; throws when no transaction is open.</summary>
        internal void Modify(Action undo)
        {
            if (Loading)
            {
                return;
            }
            if (OpenTransaction == null)
            {
                throw new Exceptions.ModificationOutsideTransactionException();
            }
            OpenTransaction.Undo.Add(undo);
        }

        /// <summary>Records a change of the element's parameter for the updaters.</summary>
        internal void Changed(Element element, ElementId parameterId) => OpenTransaction?.Modified.Add((element.Id, parameterId));

        /// <summary>Adds a new element to the document.</summary>
        internal T AddElement<T>(T element) where T : Element
        {
            var id = NewId();
            Modify(() => elements.Remove(id));
            element.Id = new ElementId(id);
            elements[id] = element;
            ParameterBindings.AddBoundParameters(element);
            OpenTransaction?.Added.Add(element.Id);
            return element;
        }

        /// <summary>A new element id of this document.</summary>
        internal int NewId() => nextId++;

        private void SetPaint(ElementId elementId, Face face, ElementId materialId)
        {
            var key = Key(elementId, face);
            paints.TryGetValue(key, out var old);
            Modify(() => Put(key, old));
            Put(key, materialId);
        }

        private void Put((int, int) key, ElementId materialId)
        {
            if (materialId == null)
            {
                paints.Remove(key);
            }
            else
            {
                paints[key] = materialId;
            }
        }

        private static (int, int) Key(ElementId elementId, Face face) => (elementId.IntegerValue, face.Index);
    }
}
