/*
 * Declares an int-backed enum, so any int value can be cast to it.
 */
namespace PrilaDex.FK.Api.BusinessLayer.Enums
{
    public enum AccountingArrangementType
    {

    }
}
