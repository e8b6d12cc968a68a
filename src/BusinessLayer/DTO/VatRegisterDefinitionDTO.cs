/*
 * Describes one VAT register as settable properties without logic: its name, register type and
 * kind, rate, markers and period settings.
 */
using System;
using PrilaDex.FK.Api.BusinessLayer.Enums;

namespace PrilaDex.FK.Api.BusinessLayer.DTO
{
    /// <summary>
    /// Definition of a VAT register.
    /// </summary>
    public class VatRegisterDefinitionDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public RegisterType RegisterType { get; set; }
        public short CorrectionMarker { get; set; }
        public RegisterKind RegisterKind { get; set; }
        public short BlockingMarker { get; set; }
        public short PurchaseRegisterType { get; set; }
        public double Rate { get; set; }
        public byte ConfigurablePeriodMarker { get; set; }
        /// <summary>
        /// ConditionalPeriodKind and BasePeriod are nullable, unlike the other shorts, so only
        /// these two can tell "not set" apart from zero.
        /// </summary>
        public short? ConditionalPeriodKind { get; set; }
        public short? BasePeriod { get; set; }
        public short ReportableMarker { get; set; }
        public int Flags { get; set; }
        public string CountryCode { get; set; }
    }
}
