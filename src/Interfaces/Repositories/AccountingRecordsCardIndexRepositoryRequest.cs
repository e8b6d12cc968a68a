using PrilaDex.App.Interfaces;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// A read of the accounting records card index: the window that asks, its filter (a SQL
    /// condition) and the source (buffer or books; null for both).
    /// </summary>
    public class AccountingRecordsCardIndexRepositoryRequest
    {
        public IUniqueElement RequestOwner { get; set; }

        public string Subquery { get; set; }

        public bool? Buffer { get; set; }
    }
}
