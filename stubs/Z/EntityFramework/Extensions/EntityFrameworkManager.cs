// Stand-in for Z.EntityFramework.Extensions (not served here): the process-wide settings that the
// contexts set.
namespace Z.EntityFramework.Extensions
{
    public static class EntityFrameworkManager
    {
        public static bool IsCommunity { get; set; }
    }
}
