/*
 * Carries one service or exchange-rate entry of a VAT register document, tied to it by year and
 * document id.
 */
using System;
using PrilaDex.FK.Api.BusinessLayer.Enums;

namespace PrilaDex.FK.Api.BusinessLayer.DTO
{
    /// <summary>
    /// Service or exchange rate entry of a VAT register document.
    /// </summary>
    public class VatRegisterServiceAndExchangeRateDTO
    {
        public int Id { get; set; }
        public short YearId { get; set; }
        public int DocumentId { get; set; }
        public int? ExtId { get; set; }
        public short ExtType { get; set; }
        public string Name { get; set; }
        public double Value { get; set; }
        /// <summary>
        /// May be null, so readers must handle an entry without a date.
        /// </summary>
        public DateTime? Date { get; set; }
        public ExchangeRateType ExchangeRateType { get; set; }
    }
}
