// Stand-in for the desktop program's common server (Lorvomex.Common.Defs): the host sets the
// session of the running program here at start.
namespace Lorvomex.Common.Defs
{
    public static class FCommonServer
    {
        public static FCommonSession CurrentSession { get; set; } = new FCommonSession();
    }
}
