using System;

namespace PrilaDex.FK.Api.Interfaces.Models
{
    /// <summary>
    /// KSeF number and date of the invoice stored in the e-archive under EArchiveId (a row of the
    /// table type FK.tKsefNumberAndDate).
    /// </summary>
    public class KSeFNumberAndDate
    {
        public Guid EArchiveId { get; set; }
        public string KsefNumber { get; set; }
        public DateTime KsefDate { get; set; }
    }
}
