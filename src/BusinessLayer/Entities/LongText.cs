namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Long text of a declaration or document (FK.AMText).
    /// </summary>
    public class LongText
    {
        public int Id { get; set; }
        public short YearId { get; set; }
        public short Type { get; set; }
        public int IdExt { get; set; }
        public short FieldNumber { get; set; }
        public string Text { get; set; }
    }
}
