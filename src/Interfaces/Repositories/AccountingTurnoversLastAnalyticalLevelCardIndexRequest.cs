using PrilaDex.App.Interfaces;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// A read of the turnovers on the last analytical level card index: the window that asks and
    /// its filter (a SQL condition).
    /// </summary>
    public class AccountingTurnoversLastAnalyticalLevelCardIndexRequest
    {
        public IUniqueElement RequestOwner { get; set; }

        public string Subquery { get; set; }
    }
}
