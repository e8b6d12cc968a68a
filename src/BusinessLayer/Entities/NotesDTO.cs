namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// A note (FK.AMText row): year, type, owner id (idExt), field number and text; names as the
    /// table's columns.
    /// </summary>
    public class NotesDTO
    {
        public short rokId { get; set; }
        public short typ { get; set; }
        public int idExt { get; set; }
        public short pole { get; set; }
        public string dane { get; set; }
    }
}
