// Stand-in for the maker's shared framework (Lorvomex.PL.Common.eArchive): kind of a KSeF invoice bound.
namespace Lorvomex.PL.Common.eArchive.DTO
{
    public enum InvoiceBoundEnumType
    {
        Inbound,
        Outbound
    }
}
