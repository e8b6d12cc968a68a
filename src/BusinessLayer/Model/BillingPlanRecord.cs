using System;
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.BillingPlanDomainModel;
using PrilaDex.FK.Api.BusinessLayer.Models;

namespace PrilaDex.FK.Api.BusinessLayer.Model
{
    /// <summary>
    /// A row of the billing plans preview: an account node, or a plan under it with its balances
    /// and one additional field per month and side ("Wn yyyy-MM", "Ma yyyy-MM").
    /// </summary>
    public class BillingPlanRecord
    {
        private readonly Dictionary<string, object> additionalFields = new Dictionary<string, object>();

        public string AccountFullNumber { get; set; }
        public string AccountNumber { get; set; }
        public string ParentAccountNumber { get; set; }
        public string Account { get; set; }
        public string DocumentName { get; set; }
        public string DocShortcut { get; set; }
        public int? DocumentId { get; set; }
        public int? RecordId { get; set; }
        public short? DocumentYearId { get; set; }
        public string RecordDescription { get; set; }
        public decimal? Amount { get; set; }
        public decimal? Correction { get; set; }
        public bool? IsBilled { get; set; }
        public decimal? HaveBO { get; set; }
        public decimal? DueBO { get; set; }
        public decimal? HaveBZ { get; set; }
        public decimal? DueBZ { get; set; }
        public decimal? PlanHaveBZ { get; set; }
        public decimal? PlanDueBZ { get; set; }
        public DocumentSide Side { get; set; }
        public bool? IsConfirmed { get; set; }
        public DateTime? DocumentDate { get; set; }
        public DateTime? IncomeDate { get; set; }
        public DateTime? PeriodDate { get; set; }
        public string Id { get; set; }
        public DateTime FirstMonth { get; set; }
        public BillingPlanDimensioningStatus? DimensioningStatus { get; set; }

        /// <summary>
        /// The month fields added, by name.
        /// </summary>
        public IReadOnlyDictionary<string, object> AdditionalFields => additionalFields;

        /// <summary>
        /// Sets the field of the given name (a month column) to the value.
        /// </summary>
        public void AddAdditionalField(string name, object value)
        {
            additionalFields[name] = value;
        }
    }
}
