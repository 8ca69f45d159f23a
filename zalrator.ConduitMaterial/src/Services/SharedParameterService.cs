/*
 * Finds shared parameters bound in a document and creates new ones. Lookups walk
 * document.ParameterBindings, map each bound definition to its element, keep the
 * SharedParameterElement ones and match by name or GUID, rebuilding the list on every call. Each
 * creation overload turns its BuiltInCategory values into a CategorySet from the document's
 * category settings. It then passes that set, with the remaining definition data, to the overload
 * that takes a CategorySet.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace zalrator.ConduitMaterial.Services
{
    // Revit SharedParameter Service
    public partial class SharedParameterService
    {
        public IList<SharedParameterElement> SelectSharedParameters(Document document)
        {
            // Bound project parameters that are not shared resolve to plain ParameterElement and
            // are dropped. For example, three bindings with one shared parameter yield a one-item
            // list.
            return SelectSharedParameterElements(document).Where(e => e is SharedParameterElement).Cast<SharedParameterElement>().ToList();
        }

        public Element SelectSharedParameter(Document document, string name)
        {
            // string.Equals is ordinal and case-sensitive. Returns null when no name matches, and
            // the first match when names repeat.
            return SelectSharedParameters(document).FirstOrDefault(e => e.Name.Equals(name));
        }
        public Element SelectSharedParameter(Document document, Guid guid)
        {
            // Matches the GUID the shared parameter carries; null when none matches.
            return SelectSharedParameters(document).FirstOrDefault(e => e.GuidValue.Equals(guid));
        }

        /// <summary>
        /// Returns the CategorySet overload's result. Categorys must not be null, since foreach
        /// over null throws.
        /// </summary>
        public bool CreateSharedParameter(Document document, SharedParameterSetting sharedParameterSetting)
        {
            // Create categorySet
            var categorySet = document.Application.Create.NewCategorySet();
            foreach (var builtInCategory in sharedParameterSetting.Categorys)
            {
                var category = document.Settings.Categories.get_Item(builtInCategory);
                // Insert returns false for a category already in the set, so repeated entries
                // collapse into one.
                categorySet.Insert(category);
            }

            // Create SharedParameter
            return CreateSharedParameter(document,
                sharedParameterSetting.Name,
                sharedParameterSetting.Type,
                sharedParameterSetting.Group,
                categorySet,
                sharedParameterSetting.Description,
                sharedParameterSetting.IsInstance,
                sharedParameterSetting.Visible,
                sharedParameterSetting.Guid
                );
        }
        /// <summary>
        /// Single-category form; it discards the result, so callers get no success flag.
        /// </summary>
        public void CreateSharedParameter(
            Document document,
            string name, ParameterType type, BuiltInParameterGroup group, BuiltInCategory builtInCategory, string description = "", bool isInstance = true, bool visible = true, Guid guid = default)
        {
            // Create categorySet
            var categorySet = document.Application.Create.NewCategorySet();
            var category = document.Settings.Categories.get_Item(builtInCategory);
            categorySet.Insert(category);

            // Create SharedParameter
            CreateSharedParameter(
                document,
                name,
                type,
                group,
                categorySet,
                description, isInstance, visible, guid);
        }
        /// <summary>
        /// Multi-category form; an empty array passes an empty CategorySet on.
        /// </summary>
        public void CreateSharedParameter(
            Document document,
            string name, ParameterType type, BuiltInParameterGroup group, BuiltInCategory[] builtInCategorys, string description = "", bool isInstance = true, bool visible = true, Guid guid = default)
        {
            // Create categorySet
            var categorySet = document.Application.Create.NewCategorySet();
            foreach (var builtInCategory in builtInCategorys)
            {
                var category = document.Settings.Categories.get_Item(builtInCategory);
                categorySet.Insert(category);
            }

            // Create SharedParameter
            CreateSharedParameter(
                document,
                name,
                type,
                group,
                categorySet,
                description, isInstance, visible, guid);
        }

        IList<Element> SelectSharedParameterElements(Document document)
        {
            var result = new List<Element>();

            var iterator = document.ParameterBindings.ForwardIterator();
            // Reset places the iterator before the first binding, so the first MoveNext lands on
            // it.
            iterator.Reset();
            while (iterator.MoveNext())
            {
                // Keys are read as InternalDefinition, whose Id names the parameter's element.
                var internalDefinition = iterator.Key as InternalDefinition;
                result.Add(document.GetElement(internalDefinition.Id));
            }

            return result;
        }
    }
}
