/*
 * Holds the turnovers window's filter as eight MetadataField wrappers: two strings, two dates and
 * four flags. Each property starts with its own new field, so a fresh instance has no null field
 * and callers can use it right away.
 */
using System;
using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.FK.Api.Interfaces.Metadata.DTO
{
    /// <summary>
    /// Parameters of the turnovers on the last analytical level window (masks separated by ';').
    /// </summary>
    public class AccountingTurnoversLastAnalyticalLevelParameters
    {
        /// <summary>
        /// These setters let a caller swap in a different MetadataField instance, unlike the
        /// get-only fields of AccountsMarkersParameters.
        /// </summary>
        public MetadataField<string> Account { get; set; } = new MetadataField<string>();
        public MetadataField<string> Kind { get; set; } = new MetadataField<string>();
        public MetadataField<DateTime> PeriodFrom { get; set; } = new MetadataField<DateTime>();
        public MetadataField<DateTime> PeriodTo { get; set; } = new MetadataField<DateTime>();
        public MetadataField<bool> Buffer { get; set; } = new MetadataField<bool>();
        public MetadataField<bool> IncludeBO { get; set; } = new MetadataField<bool>();
        public MetadataField<bool> OffBalanceAccounts { get; set; } = new MetadataField<bool>();
        public MetadataField<bool> YearEndTransfer { get; set; } = new MetadataField<bool>();
    }
}
