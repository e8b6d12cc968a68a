// Stand-in for the maker's shared framework (PrilaDex.Database.Interfaces): the host's manager of
// the open company database.
using System;

namespace PrilaDex.Database.Interfaces
{
    public interface IDatabaseManager
    {
        event EventHandler<CancelDatabaseEventArgs> DatabaseClosing;

        DatabaseInfo CurrentDatabase { get; }
    }
}
