// Stand-in for the maker's shared framework (PrilaDex.Database.Interfaces): the arguments of a
// cancellable database event (closing).
using System.ComponentModel;

namespace PrilaDex.Database.Interfaces
{
    public class CancelDatabaseEventArgs : CancelEventArgs
    {
    }
}
