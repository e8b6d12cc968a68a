// Stand-in for the maker's shared framework (Lorvomex.PL.Common.eArchive): type of a KSeF invoice.
namespace Lorvomex.PL.Common.eArchive.DTO
{
    public enum RodzajFaktury
    {

    }
}
