namespace PrilaDex.FK.Api.BusinessLayer.Enums
{
    /// <summary>
    /// State (stan) of a filled-in declaration; the states from Confirmed up count as confirmed.
    /// </summary>
    public enum DeclarationStatus
    {
        Confirmed = 1
    }
}
