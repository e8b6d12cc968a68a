namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Limit of distance sales to an EU country (FK.EUExportLimitsView).
    /// </summary>
    public class EUExportLimit
    {
        public int Id { get; set; }
        public int CountryId { get; set; }
        public int Year { get; set; }
        public decimal? ActualAmount { get; set; }
        public decimal? DefaultAmount { get; set; }
    }
}
