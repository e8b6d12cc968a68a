// Stand-in for the maker's shared framework (PrilaDex.Common.Business.Interfaces.CurrencyRate):
// the NBP exchange rate tables.
namespace PrilaDex.Common.Business.Interfaces.CurrencyRate.Enums
{
    public enum ECurrencyTable
    {
        NBPA,
        NBPB,
        NBPC
    }
}
