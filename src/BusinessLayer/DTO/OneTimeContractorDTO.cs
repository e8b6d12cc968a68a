/*
 * Holds a one-time contractor's Nip, name and address parts as separate strings next to YearId and
 * Id. House and apartment numbers are strings, so values with letters fit.
 */
using System;

namespace PrilaDex.FK.Api.BusinessLayer.DTO
{
    /// <summary>
    /// One-time contractor of a year.
    /// </summary>
    public class OneTimeContractorDTO
    {
        public short YearId { get; set; }
        public int Id { get; set; }
        public string Nip { get; set; }
        public string Name { get; set; }
        public string Place { get; set; }
        public string Street { get; set; }
        public string HouseNo { get; set; }
        public string ApartmentNo { get; set; }
        public string ZipCode { get; set; }
    }
}
