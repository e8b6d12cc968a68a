namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Entry of a pick list: an id and its name.
    /// </summary>
    public class KeyValueDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
