// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>Groups transactions so that they are kept or undone together.</summary>
    public class TransactionGroup : IDisposable
    {
        private readonly Document document;
        private TransactionStatus status = TransactionStatus.Uninitialized;

        public TransactionGroup(Document document)
        {
            this.document = document;
        }

        /// <summary>Undo steps of the transactions committed in this group.</summary>
        internal List<Action> Undo { get; } = new List<Action>();

        public TransactionStatus Start(string transactionName)
        {
            if (status != TransactionStatus.Uninitialized || document.OpenTransaction != null)
            {
                throw new Exceptions.InvalidOperationException("The transaction group cannot be started now.");
            }
            document.OpenGroups.Push(this);
            return status = TransactionStatus.Started;
        }

        /// <summary>Keeps the group's transactions as one.</summary>
        public TransactionStatus Assimilate()
        {
            End();
            if (document.OpenGroups.Count > 0)
            {
                document.OpenGroups.Peek().Undo.AddRange(Undo);
            }
            return status = TransactionStatus.Committed;
        }

        /// <summary>Undoes every transaction of the group.</summary>
        public TransactionStatus RollBack()
        {
            End();
            Transaction.UndoAll(Undo);
            return status = TransactionStatus.RolledBack;
        }

        public void Dispose()
        {
            if (status == TransactionStatus.Started)
            {
                RollBack();
            }
        }

        private void End()
        {
            if (status != TransactionStatus.Started || document.OpenGroups.Count == 0 || document.OpenGroups.Peek() != this || document.OpenTransaction != null)
            {
                throw new Exceptions.InvalidOperationException("The transaction group cannot be ended now.");
            }
            document.OpenGroups.Pop();
        }
    }
}
