using Autodesk.Revit.DB;

namespace Evretec.Revit.V9.ExtensibleStorage
{
    /// <summary>
    /// Keeps a <typeparamref name="T"/> as JSON on an element.
    /// </summary>
    public interface IRevitJsonStorage<T>
    {
        /// <summary>
        /// Stores the value on the element (needs an open transaction).
        /// </summary>
        void Save(Element element, T value);

        /// <summary>
        /// The value stored on the element, default (null) when none.
        /// </summary>
        T Load(Element element);

        /// <summary>
        /// Deletes the stored value (needs an open transaction).
        /// </summary>
        void Reset(Element element);
    }
}
