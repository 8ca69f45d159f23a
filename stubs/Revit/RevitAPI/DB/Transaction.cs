// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>States of a transaction or transaction group.</summary>
    public enum TransactionStatus
    {
        Uninitialized,
        Started,
        RolledBack,
        Committed,
        Pending,
        Error,
        Proceed
    }

    /// <summary>A set of model changes made together; the only way to change the model.</summary>
    public class Transaction : IDisposable
    {
        private readonly Document document;
        private string name;
        private TransactionStatus status = TransactionStatus.Uninitialized;

        public Transaction(Document document)
        {
            this.document = document;
        }

        public Transaction(Document document, string name) : this(document)
        {
            this.name = name;
        }

        /// <summary>Undo steps of this transaction's changes, oldest first.</summary>
        internal List<Action> Undo { get; } = new List<Action>();

        /// <summary>Elements added in this transaction.</summary>
        internal List<ElementId> Added { get; } = new List<ElementId>();

        /// <summary>Parameter changes of this transaction (element id, parameter id).</summary>
        internal List<(ElementId Element, ElementId Parameter)> Modified { get; } = new List<(ElementId, ElementId)>();

        public TransactionStatus Start()
        {
            if (status != TransactionStatus.Uninitialized)
            {
                throw new Exceptions.InvalidOperationException("The transaction has already been started.");
            }
            if (string.IsNullOrEmpty(name))
            {
                throw new Exceptions.InvalidOperationException("The transaction has no name.");
            }
            if (document.OpenTransaction != null)
            {
                throw new Exceptions.InvalidOperationException("Starting a new transaction is not permitted while another transaction is open.");
            }
            document.OpenTransaction = this;
            return status = TransactionStatus.Started;
        }

        public TransactionStatus Start(string transactionName)
        {
            name = transactionName;
            return Start();
        }

        /// <summary>Runs the triggered updaters, then keeps the changes.</summary>
        public TransactionStatus Commit()
        {
            CheckStarted();
            UpdaterRegistry.Run(document, this);
            document.OpenTransaction = null;
            if (document.OpenGroups.Count > 0)
            {
                document.OpenGroups.Peek().Undo.AddRange(Undo);
            }
            return status = TransactionStatus.Committed;
        }

        /// <summary>Undoes the changes.</summary>
        public TransactionStatus RollBack()
        {
            CheckStarted();
            UndoAll(Undo);
            document.OpenTransaction = null;
            return status = TransactionStatus.RolledBack;
        }

        public void Dispose()
        {
            if (status == TransactionStatus.Started)
            {
                RollBack();
            }
        }

        internal static void UndoAll(List<Action> undo)
        {
            for (var i = undo.Count - 1; i >= 0; i--)
            {
                undo[i]();
            }
            undo.Clear();
        }

        private void CheckStarted()
        {
            if (status != TransactionStatus.Started)
            {
                throw new Exceptions.InvalidOperationException("The transaction has not been started.");
            }
        }
    }
}
