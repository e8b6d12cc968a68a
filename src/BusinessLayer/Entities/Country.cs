namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Country (an element of the shared dictionaries).
    /// </summary>
    public class Country
    {
        public int Id { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }
    }
}
