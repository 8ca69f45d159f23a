/*
 * Queries a document with FilteredElementCollector. SelectTypes returns element types of class T
 * and SelectElements returns instances of class T. SelectElementsByType uses GetInstances to
 * return instances of a category whose type parameter equals a given type id.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace zalrator.ConduitMaterial.Services
{
    // Revit Select Service
    public class SelectService
    {
        public IList<T> SelectTypes<T>(Document document)
        {
            var collector = new FilteredElementCollector(document);
            return collector
                .WhereElementIsElementType()
                .OfClass(typeof(T))
                .Cast<T>()
                .ToList();
        }
        public IList<T> SelectElements<T>(Document document)
        {
            var collector = new FilteredElementCollector(document);
            return collector.
                WhereElementIsNotElementType()
                .OfClass(typeof(T))
                .Cast<T>()
                .ToList();
        }
        public IList<T> SelectElementsByType<T>(Document document, BuiltInCategory builtInCategory, ElementId typeId)
        {
            // Cast<T> throws InvalidCastException if a matching element is not a T, so T must fit
            // every element found in the category.
            return GetInstances(document, builtInCategory, typeId, BuiltInParameter.ELEM_TYPE_PARAM).Cast<T>().ToList();
        }
        private IList<Element> GetInstances(Document document, BuiltInCategory builtInCategory, ElementId elementId, BuiltInParameter builtInParameter)
        {
            // An equals rule on ELEM_TYPE_PARAM keeps elements whose type id equals elementId, for
            // example the conduits of one ConduitType.
            var paramFilter = new ElementParameterFilter(ParameterFilterRuleFactory.CreateEqualsRule(new ElementId(builtInParameter), elementId));
            var categoryParamFilter = new ElementCategoryFilter(builtInCategory);

            var elementCollector = new FilteredElementCollector(document);
            // Collector filters change the collector itself, so this still keeps only instances
            // even though the returned value is ignored.
            elementCollector.WhereElementIsNotElementType();

            return elementCollector.WherePasses(categoryParamFilter).WherePasses(paramFilter).ToList();
        }
    }
}
