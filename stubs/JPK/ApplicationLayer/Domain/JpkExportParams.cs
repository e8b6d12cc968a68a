// Stand-in for the maker's JPK module (PrilaDex.JPK.ApplicationLayer.Domain): the parameters of a
// JPK export.
using System;

namespace PrilaDex.JPK.ApplicationLayer.Domain
{
    /// <summary>
    /// Period of a JPK export and whether documents in the buffer are included.
    /// </summary>
    public class JpkExportParams
    {
        public DateTime DataOd { get; set; }
        public DateTime DataDo { get; set; }
        public bool? Bufor { get; set; }
    }
}
