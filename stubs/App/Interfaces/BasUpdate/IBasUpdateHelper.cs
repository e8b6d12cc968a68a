// Stand-in for the maker's shared framework (PrilaDex.App.Interfaces.BasUpdate): one renewable
// subscription to table changes.
using System;

namespace PrilaDex.App.Interfaces.BasUpdate
{
    public interface IBasUpdateHelper : IDisposable
    {
        void Subscribe(Action<BasUpdateInfoEx> handler, params string[] tableNames);

        void UnSubscribe();
    }
}
