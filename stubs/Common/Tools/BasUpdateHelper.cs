// Stand-in for the maker's shared framework (PrilaDex.Common.Tools): keeps at most one
// subscription to table changes on the host's notification service.
using System;
using PrilaDex.App.Interfaces.BasUpdate;

namespace PrilaDex.Common.Tools
{
    public class BasUpdateHelper : IBasUpdateHelper
    {
        private readonly IBasUpdateSubscription basUpdateSubscription;
        private IDisposable subscription;

        public BasUpdateHelper(IBasUpdateSubscription basUpdateSubscription)
        {
            this.basUpdateSubscription = basUpdateSubscription;
        }

        /// <summary>Replaces the current subscription, if any.</summary>
        public void Subscribe(Action<BasUpdateInfoEx> handler, params string[] tableNames)
        {
            UnSubscribe();
            subscription = basUpdateSubscription.Subscribe(handler, tableNames);
        }

        public void UnSubscribe()
        {
            subscription?.Dispose();
            subscription = null;
        }

        public void Dispose()
        {
            UnSubscribe();
        }
    }
}
