// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using System;

namespace Autodesk.Revit.Exceptions
{
    /// <summary>Base of the exceptions that the Revit API throws.</summary>
    public class ApplicationException : Exception
    {
        public ApplicationException(string message) : base(message) { }
    }

    /// <summary>An argument is not acceptable.</summary>
    public class ArgumentException : ApplicationException
    {
        public ArgumentException(string message) : base(message) { }
    }

    /// <summary>A null argument where one is required.</summary>
    public class ArgumentNullException : ArgumentException
    {
        public ArgumentNullException(string message) : base(message) { }
    }

    /// <summary>The object is not in a state that allows the call.</summary>
    public class InvalidOperationException : ApplicationException
    {
        public InvalidOperationException(string message) : base(message) { }
    }

    /// <summary>The model was changed with no transaction open.</summary>
    public class ModificationOutsideTransactionException : InvalidOperationException
    {
        public ModificationOutsideTransactionException() : base("Attempt to modify the model outside of transaction.") { }
    }
}
