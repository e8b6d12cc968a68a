namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Contractor of the shared data, or a one-time contractor of the bookkeeping (IsIncidental).
    /// </summary>
    public class Contractor
    {
        public int Id { get; set; }
        public int Position { get; set; }
        public string Name { get; set; }
        public string PESEL { get; set; }
        public string EvidenceNumber { get; set; }
        public bool Vies { get; set; }
        public string EvidenceNumberUE { get; set; }
        public bool IsIncidental { get; set; }
    }
}
