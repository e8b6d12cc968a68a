// Stand-in for the maker's shared framework (PrilaDex.Common.Business.Interfaces): short data of a tax office.
namespace PrilaDex.Common.Business.Interfaces.TaxOffices.DTO
{
    public class TaxOfficeShortDTO
    {
        public int Id { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }
        public string Place { get; set; }
        public int? Position { get; set; }
        public bool IsActive { get; set; }
    }
}
