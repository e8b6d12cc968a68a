using System.Collections.Generic;

namespace PrilaDex.FK.Api.Interfaces.Events
{
    /// <summary>
    /// Ids of the exchange rates added, modified and deleted by one save.
    /// </summary>
    public class CurrencyRateModifiedEvent
    {
        public CurrencyRateModifiedEvent(IEnumerable<int> addedIds, IEnumerable<int> modifiedIds, IEnumerable<int> deletedIds)
        {
            AddedIds = addedIds;
            ModifiedIds = modifiedIds;
            DeletedIds = deletedIds;
        }

        public IEnumerable<int> AddedIds { get; }
        public IEnumerable<int> ModifiedIds { get; }
        public IEnumerable<int> DeletedIds { get; }
    }
}
