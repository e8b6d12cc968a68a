using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.FK.Api.Interfaces.Metadata.DTO
{
    /// <summary>
    /// JPK_KR_PD settings of a year: the balance and the profit and loss arrangements. The metadata
    /// framework creates it (IMetadataDTOFactory) and gives the reading of the stored settings.
    /// </summary>
    public abstract class JPK_KR_PD_Settings
    {
        public MetadataField<int> BalanceArrangement { get; } = new MetadataField<int>();
        public MetadataField<int> ProfitAndLossArrangement { get; } = new MetadataField<int>();

        /// <summary>Reads the settings of the year into the fields, in the given context.</summary>
        public abstract OperationResult Read(short yearId, Dictionary<string, object> context);
    }
}
