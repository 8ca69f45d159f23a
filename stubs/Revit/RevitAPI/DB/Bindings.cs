// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
namespace Autodesk.Revit.DB
{
    /// <summary>Base of parameter bindings.</summary>
    public abstract class Binding
    {
    }

    /// <summary>A binding of a parameter to categories.</summary>
    public abstract class ElementBinding : Binding
    {
        internal ElementBinding(CategorySet categories)
        {
            Categories = categories;
        }

        public CategorySet Categories { get; set; }

        /// <summary>Whether the element gets the bound parameter.</summary>
        internal bool Applies(Element element) => element.Category != null && Categories.Contains(element.Category) && (element is ElementType) == (this is TypeBinding);
    }

    /// <summary>Binds a parameter to the element types of categories.</summary>
    public class TypeBinding : ElementBinding
    {
        public TypeBinding(CategorySet categories) : base(categories) { }
    }

    /// <summary>Binds a parameter to the instances of categories.</summary>
    public class InstanceBinding : ElementBinding
    {
        public InstanceBinding(CategorySet categories) : base(categories) { }
    }
}
