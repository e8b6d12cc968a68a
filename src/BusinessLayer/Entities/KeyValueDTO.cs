namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// An item of a short list: its id and its name.
    /// </summary>
    public class KeyValueDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
