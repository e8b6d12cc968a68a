// Stand-in for the maker's dictionaries module (PrilaDex.Forte.Dictionaries.Interfaces.Dto): an
// element of a dictionary, with its kind (DictionaryId) and its position (Order).
namespace PrilaDex.Forte.Dictionaries.Interfaces.Dto
{
    public class CmnDictionaryElement
    {
        public int DictionaryId { get; set; }
        public int Order { get; set; }
    }
}
