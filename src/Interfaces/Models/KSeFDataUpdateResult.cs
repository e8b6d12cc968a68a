namespace PrilaDex.FK.Api.Interfaces.Models
{
    /// <summary>
    /// What FK.UpdateKsefDataAndJpkV7Attributes changed: the number of documents given the KSeF
    /// data and the number whose JPK V7 attributes changed.
    /// </summary>
    public class KSeFDataUpdateResult
    {
        public int UpdatedDocuments { get; set; }
        public int UpdatedJpkV7Attributes { get; set; }
    }
}
