// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
namespace Autodesk.Revit.DB
{
    /// <summary>A material of the document.</summary>
    public class Material : Element
    {
        private Color color = new Color(127, 127, 127);

        private Material(Document document, string name) : base(document, name, BuiltInCategory.INVALID) { }

        public Color Color
        {
            get => color;
            set
            {
                var old = color;
                Document.Modify(() => color = old);
                color = value;
            }
        }

        /// <summary>Creates a material; the name must be new in the document.</summary>
        public static ElementId Create(Document document, string name)
        {
            foreach (var element in document.Elements)
            {
                if (element is Material && element.Name == name)
                {
                    throw new Exceptions.ArgumentException("The name is already in use.");
                }
            }
            return document.AddElement(new Material(document, name)).Id;
        }
    }
}
