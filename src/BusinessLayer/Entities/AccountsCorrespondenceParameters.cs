/*
 * Bundles the filter for the accounts correspondence card index: a date range, three list strings
 * and a difference switch. Nothing checks that PeriodFrom is not after PeriodTo.
 */
using System;

namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Parameters of the accounts correspondence card index.
    /// </summary>
    public class AccountsCorrespondenceParameters
    {
        public DateTime PeriodFrom { get; set; }
        public DateTime PeriodTo { get; set; }
        public string DocumentTypes { get; set; }
        public string SourceAccounts { get; set; }
        public string TargetAccounts { get; set; }
        public bool ShowDocumentsWithDifference { get; set; }
    }
}
