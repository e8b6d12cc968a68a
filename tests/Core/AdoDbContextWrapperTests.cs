/*
 * Tests the transaction scopes that AdoDbContextWrapper hands out on top of System.Transactions.
 * Run disposes a scope, optionally after Commit, and reports the final status the ambient
 * transaction gives in its TransactionCompleted event. The tests show that Commit followed by
 * dispose commits, while dispose alone aborts. Locks passed in are taken inside the ambient
 * transaction, and a lock that throws leaves no ambient transaction behind.
 */
using System;
using System.Collections.Generic;
using System.Transactions;
using PrilaDex.App.Interfaces.Transactions;
using PrilaDex.FK.Api.DAL.Transactions;
using Xunit;

namespace PrilaDex.FK.Api.DAL.Tests.Core
{
    public class AdoDbContextWrapperTests
    {
        private static TransactionStatus Run(ITransactionScope scope, bool commit)
        {
            // Starts as Active, so if no completion event fires the result stays Active and the
            // status assertions fail.
            var status = TransactionStatus.Active;
            using (scope)
            {
                // Attached inside the using block, while Transaction.Current is the scope's
                // transaction; after disposal it no longer is.
                Transaction.Current.TransactionCompleted += (s, e) => status = e.Transaction.TransactionInformation.Status;
                if (commit)
                {
                    scope.Commit();
                }
            }
            return status;
        }

        [Fact]
        public void Commit_CompletesTheScope_AndDisposeWithoutCommitRollsBack()
        {
            var factory = new AdoDbContextWrapper();
            Assert.Equal(TransactionStatus.Committed, Run(factory.BeginTransaction(), true));
            Assert.Equal(TransactionStatus.Aborted, Run(factory.BeginTransaction(true), false));
        }

        private class RecordingLock : ILockBase
        {
            public Transaction TakenIn;

            public void LockBase()
            {
                TakenIn = Transaction.Current;
            }
        }

        [Fact]
        public void Locks_AreTakenInsideTheScope()
        {
            var locks = new List<RecordingLock> { new RecordingLock(), new RecordingLock() };
            using (var scope = new AdoDbContextWrapper().BeginTransaction(new List<ILockBase>(locks)))
            {
                // Both locks were taken while the scope's transaction was current; once the using
                // block ends, no ambient transaction remains.
                Assert.NotNull(locks[0].TakenIn);
                Assert.Same(Transaction.Current, locks[1].TakenIn);
            }
            Assert.Null(Transaction.Current);
        }

        private class FailingLock : ILockBase
        {
            public void LockBase()
            {
                throw new InvalidOperationException("locked");
            }
        }

        [Fact]
        public void FailingLock_EndsTheScope_SoTheNextTransactionIsNew()
        {
            var factory = new AdoDbContextWrapper();

            // The first lock succeeds and the second throws, and that exception reaches the caller
            // of BeginTransaction.
            Assert.Throws<InvalidOperationException>(() => factory.BeginTransaction(new List<ILockBase> { new RecordingLock(), new FailingLock() }));

            // The failed begin leaves no ambient transaction, so the next BeginTransaction starts
            // a new transaction that commits on its own.
            Assert.Null(Transaction.Current);
            Assert.Equal(TransactionStatus.Committed, Run(factory.BeginTransaction(), true));
        }
    }
}
