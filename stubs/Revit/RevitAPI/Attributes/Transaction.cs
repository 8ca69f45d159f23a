// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using System;

namespace Autodesk.Revit.Attributes
{
    /// <summary>How an external command uses transactions.</summary>
    public enum TransactionMode
    {
        Automatic,
        Manual,
        ReadOnly
    }

    /// <summary>Declares the transaction mode of an external command or application.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode)
        {
            Mode = mode;
        }

        public TransactionMode Mode { get; }
    }
}
