namespace PrilaDex.FK.Api.BusinessLayer.Enums
{
    /// <summary>
    /// Source of a row of FK.dokumenty (Zrodlo).
    /// </summary>
    public enum DocumentSource
    {
        DokumentPozycyjny = 3
    }
}
