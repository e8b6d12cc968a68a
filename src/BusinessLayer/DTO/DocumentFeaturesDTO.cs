using System;

namespace PrilaDex.FK.Api.BusinessLayer.DTO
{
    /// <summary>
    /// Feature value of a document.
    /// </summary>
    public class DocumentFeaturesDTO
    {
        public short YearId { get; set; }
        public byte Kind { get; set; }
        public int Type { get; set; }
        public int Parent { get; set; }
        public int Value { get; set; }
    }
}
