// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>Base of element filters.</summary>
    public abstract class ElementFilter
    {
        public abstract bool PassesFilter(Element element);
    }

    /// <summary>Passes elements of a class or its subclasses.</summary>
    public class ElementClassFilter : ElementFilter
    {
        private readonly Type type;

        public ElementClassFilter(Type type)
        {
            if (!typeof(Element).IsAssignableFrom(type) || type == typeof(Element))
            {
                throw new Exceptions.ArgumentException("The type is not an element class that a filter accepts.");
            }
            this.type = type;
        }

        public override bool PassesFilter(Element element) => type.IsInstanceOfType(element);
    }

    /// <summary>Passes elements of a category.</summary>
    public class ElementCategoryFilter : ElementFilter
    {
        private readonly ElementId categoryId;

        public ElementCategoryFilter(BuiltInCategory category)
        {
            categoryId = new ElementId(category);
        }

        public override bool PassesFilter(Element element) => element.Category?.Id == categoryId;
    }

    /// <summary>Passes elements whose parameter meets a rule.</summary>
    public class ElementParameterFilter : ElementFilter
    {
        private readonly FilterRule rule;

        public ElementParameterFilter(FilterRule rule)
        {
            this.rule = rule;
        }

        public override bool PassesFilter(Element element) => rule.Passes(element);
    }
}
