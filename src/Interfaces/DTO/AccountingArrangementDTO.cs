/*
 * Carries one arrangement of a year: id, name, and its type, variant and unit as enums with no
 * named members here.
 */
using PrilaDex.FK.Api.Interfaces.Enums;

namespace PrilaDex.FK.Api.Interfaces.DTO
{
    /// <summary>
    /// Accounting arrangement (statement layout) of a year.
    /// </summary>
    public class AccountingArrangementDTO
    {
        public short YearId { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public AccountingArrangementType Type { get; set; }
        public AccountingArrangementVariant Variant { get; set; }
        public AccountingArrangementUnit Unit { get; set; }
    }
}
