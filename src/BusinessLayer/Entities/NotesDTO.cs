namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Note of an accounting record (FK.AMText, type 15); names as the table's columns.
    /// </summary>
    public class NotesDTO
    {
        public int rokId { get; set; }
        public short typ { get; set; }
        public int idExt { get; set; }
        public short pole { get; set; }
        public string dane { get; set; }
    }
}
