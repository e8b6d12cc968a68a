using System.Collections.Generic;

namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// The tree of EDP categories as it is kept in XML (SqlResources.EDPEntries).
    /// </summary>
    public class EDPEntryForHierarchicalStruct
    {
        public List<HierarchicalDataDTO> Entries { get; set; }
    }
}
