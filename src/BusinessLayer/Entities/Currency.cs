/*
 * Holds a currency's numeric Id, shortcut and name as settable properties, nothing more.
 */
namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Currency (FK.Waluty).
    /// </summary>
    public class Currency
    {
        public int Id { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }
    }
}
