// Stand-in for the desktop program's common server (Lorvomex.Common.Defs): the session of the
// running program, known to the database by its id.
namespace Lorvomex.Common.Defs
{
    public class FCommonSession
    {
        public int SessionId { get; set; }
    }
}
