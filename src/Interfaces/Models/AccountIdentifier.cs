namespace PrilaDex.FK.Api.Interfaces.Models
{
    /// <summary>
    /// An account given by its number, e.g. "201-2-28".
    /// </summary>
    public class AccountIdentifier
    {
        public string Number { get; set; }
    }
}
