namespace PrilaDex.FK.Api.Interfaces.Enums
{
    /// <summary>
    /// Source against which contractor data is verified (value of the XT row 2093).
    /// </summary>
    public enum ContractorDataVerificationSource
    {
        None = 0,
        MIN_FIN_SERVICES_SOAP = 1,
        KSEF = 2
    }
}
