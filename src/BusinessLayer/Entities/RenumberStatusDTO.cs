namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Status that FK.fk_RenumberDocuments returns: its code, its message and the number of
    /// documents renumbered.
    /// </summary>
    public class RenumberStatusDTO
    {
        public int Status { get; set; }
        public string Message { get; set; }
        public int Count { get; set; }
    }
}
