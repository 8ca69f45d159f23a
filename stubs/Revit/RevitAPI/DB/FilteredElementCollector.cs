// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>Finds the elements of a document that pass the filters applied.</summary>
    public class FilteredElementCollector : IEnumerable<Element>
    {
        private readonly Document document;
        private readonly List<Func<Element, bool>> filters = new List<Func<Element, bool>>();

        public FilteredElementCollector(Document document)
        {
            // This stub keeps a null document unchecked, unlike Revit, which throws
            // ArgumentNullException here; in this stub the failure only comes when the collector
            // is enumerated.
            this.document = document;
        }

        public FilteredElementCollector OfClass(Type type) => WherePasses(new ElementClassFilter(type));

        public FilteredElementCollector WhereElementIsElementType() => Add(e => e is ElementType);

        public FilteredElementCollector WhereElementIsNotElementType() => Add(e => !(e is ElementType));

        public FilteredElementCollector WherePasses(ElementFilter filter) => Add(filter.PassesFilter);

        public IEnumerator<Element> GetEnumerator()
        {
            if (filters.Count == 0)
            {
                throw new Exceptions.InvalidOperationException("The collector does not have a filter applied.");
            }
            return document.Elements.Where(e => filters.All(f => f(e))).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private FilteredElementCollector Add(Func<Element, bool> filter)
        {
            filters.Add(filter);
            return this;
        }
    }
}
