using System;
using PrilaDex.FK.Api.BusinessLayer.Enums;

namespace PrilaDex.FK.Api.BusinessLayer.DTO
{
    /// <summary>
    /// Number of documents of one register type in one reporting period.
    /// </summary>
    public class DocumentGroupByRegisterTypeCountDTO
    {
        public RegisterType RegisterType { get; set; }
        public DateTime ReportingPeriod { get; set; }
        public int Count { get; set; }
        public string DocumentShortcut { get; set; }
        public DocumentPattern DocumentPattern { get; set; }
    }
}
