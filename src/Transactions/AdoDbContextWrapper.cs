/*
 * Hands out System.Transactions scopes behind the ITransactionScope interface. Every
 * BeginTransaction overload opens a scope with the Required option, so a call made inside an
 * existing ambient transaction joins it instead of starting a new one. The lock-list overload also
 * takes each lock inside that scope. Callers call Commit before Dispose, otherwise disposing the
 * scope rolls the work back.
 */
using PrilaDex.App.Interfaces.Transactions;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Transactions;
using System;
using System.Collections.Generic;
using PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal;
namespace PrilaDex.FK.Api.DAL.Transactions
{
    public class AdoDbContextWrapper:IDbTransactionFactory
    {
        public ITransactionScope BeginTransaction()
        {
            return new AdoTransactionScope();
        }

        /// <summary>
        /// The flag is not read, so this overload behaves exactly like the parameterless one.
        /// </summary>
        public ITransactionScope BeginTransaction(bool isSynchronizationThread)
        {

            return new AdoTransactionScope();
        }

        public ITransactionScope BeginTransaction(System.Collections.Generic.IList<ILockBase> lockList)
        {
            // The scope is opened before the locks are taken, so each lock runs inside the
            // transaction; when a lock fails, the scope is disposed before the exception goes on.
            ITransactionScope transactionScope = new AdoTransactionScope();
            try
            {
                foreach (ILockBase lockItem in lockList)
                {
                    lockItem.LockBase();
                }
            }
            catch
            {
                transactionScope.Dispose();
                throw;
            }
            return transactionScope;
        }

        /// <summary>
        /// Wraps one TransactionScope, which becomes the ambient transaction on the creating
        /// thread, so it has to be disposed on that thread and in reverse order of nesting.
        /// </summary>
        public class AdoTransactionScope : ITransactionScope
        {
            private bool disposed = false;
            private System.Transactions.TransactionScope transactionScope;

            /// <summary>
            /// The finalizer passes false, which only marks the object as disposed and leaves the
            /// inner scope untouched, since it cannot be disposed from the finalizer thread.
            /// </summary>
            ~AdoTransactionScope()
            {
                this.Dispose(false);
            }
            public void Commit()
            {
                // Complete only marks the scope as finished; the actual commit happens when
                // Dispose runs, and calling Complete a second time throws
                // InvalidOperationException.
                transactionScope.Complete();
            }

            public AdoTransactionScope()
            {
                transactionScope = new TransactionScope(TransactionScopeOption.Required);
            }

            public void Dispose()
            {
                this.Dispose(true);

                GC.SuppressFinalize(this);
            }

            protected virtual void Dispose(bool disposing)
            {
                // A second call returns here without disposing the inner scope again.
                if (disposed) return;
                if (disposing)
                {

                    transactionScope.Dispose();
                }

                disposed = true;
            }
        }
    }

}
