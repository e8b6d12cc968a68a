/*
 * Enum with no named members here; AccountingArrangementDTO.Unit uses it.
 */
namespace PrilaDex.FK.Api.Interfaces.Enums
{
    public enum AccountingArrangementUnit
    {

    }
}
