using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.Entities.RMK;

namespace PrilaDex.FK.Api.Interfaces.Repositories.BillingPlanDal
{
    /// <summary>
    /// The records a billing plan can be created from, as a tree of accounts, and the correction
    /// records of a record.
    /// </summary>
    public interface IBillingPlanCreationRecordsRepository
    {
        IEnumerable<DocumentRecord> ReadAllForYear(short yearId);

        bool? CanShowAllAccounts(short yearId);

        IEnumerable<DocumentRecord> ReadAllWithAcountsForYear(short yearId, bool allowDictionary);

        IEnumerable<DocumentRecord> ReadCorrectionRecordsFor(IEnumerable<int> documentPosition, int recordId, short yearId);
    }
}
