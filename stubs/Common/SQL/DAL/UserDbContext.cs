// Stand-in for the maker's shared framework (PrilaDex.Common.SQL.DAL): the context of the
// logged-on user's company database.
namespace PrilaDex.Common.SQL.DAL
{
    public class UserDbContext : BaseDbContext
    {
        public UserDbContext() : base()
        {
            SetExecuteCommandTimeout();
        }
    }
}
