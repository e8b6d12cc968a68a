/*
 * A plain settable data holder for one financial year: id, status, name, begin and end dates and
 * four short values, with no validation.
 */
using System;

namespace PrilaDex.FK.Api.Interfaces.Models
{
    /// <summary>
    /// Financial year (FK.FROK).
    /// </summary>
    public class FinancialYear
    {
        /// <summary>
        /// Id is an int, while many repositories take a short yearId, so passing it on needs an
        /// explicit cast.
        /// </summary>
        public int Id { get; set; }
        public string Name { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
        public short Length { get; set; }
        public int Status { get; set; }
        public short ClosedPeriod { get; set; }
        public short AccountingJournalNumbering { get; set; }
        public short OpeningBalancePeriod { get; set; }
    }
}
