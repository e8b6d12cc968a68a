// Stand-in for the maker's shared framework (PrilaDex.App.Interfaces.BasUpdate): the host's
// service that notifies of changes to database tables.
using System;

namespace PrilaDex.App.Interfaces.BasUpdate
{
    public interface IBasUpdateSubscription
    {
        /// <summary>Calls the handler on each change of the tables; disposing the result ends that.</summary>
        IDisposable Subscribe(Action<BasUpdateInfoEx> handler, string[] tableNames);
    }
}
