namespace PrilaDex.FK.Api.Interfaces.Enums
{
    /// <summary>
    /// Where contractors' data are verified (work parameter ContractorDataVerificationSource); the
    /// default (0) is the Ministry of Finance JSON service.
    /// </summary>
    public enum ContractorDataVerificationSource
    {
        MIN_FIN_SERVICES_SOAP = 1,
        KSEF = 2
    }
}
