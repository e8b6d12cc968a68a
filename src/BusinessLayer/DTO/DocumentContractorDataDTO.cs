/*
 * A contractor's name, NIP and address as stored with a document, held in plain settable
 * properties.
 */
using System;

namespace PrilaDex.FK.Api.BusinessLayer.DTO
{
    /// <summary>
    /// Contractor data stored with a document.
    /// </summary>
    public class DocumentContractorDataDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Nip { get; set; }
        public string CoutryCode { get; set; }
        public string Place { get; set; }
        public string Street { get; set; }
        public string HouseNo { get; set; }
        public string ApartamenNo { get; set; }
        public string PostCode { get; set; }
        public string PostCity { get; set; }
        public short BaseCode { get; set; }
        /// <summary>
        /// Nullable, so the stored data need not link to a contractor record.
        /// </summary>
        public int? ContractorId { get; set; }
    }
}
