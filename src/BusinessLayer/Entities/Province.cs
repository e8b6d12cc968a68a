namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Province (an element of the shared dictionaries).
    /// </summary>
    public class Province
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Shortcut { get; set; }
    }
}
