using System;
using PrilaDex.FK.Api.BusinessLayer.Enums;

namespace PrilaDex.FK.Api.BusinessLayer.DTO
{
    /// <summary>
    /// VAT settlement setting of a kind, effective from a date.
    /// </summary>
    public class VatSettlementSettingDTO
    {
        public RegisterSettingKind SettingKind { get; set; }
        public DateTime Date { get; set; }
        public int SettingValue { get; set; }
    }
}
