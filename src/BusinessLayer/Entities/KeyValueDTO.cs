namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// An id with its name, for lists to choose from.
    /// </summary>
    public class KeyValueDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
