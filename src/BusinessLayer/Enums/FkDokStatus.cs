namespace PrilaDex.FK.Api.BusinessLayer.Enums
{
    /// <summary>
    /// State of a bookkeeping document or plan row (stan).
    /// </summary>
    public enum FkDokStatus : byte
    {
        fkDokNieZatwierdzony = 0
    }
}
