// Stand-in for the maker's JPK module (PrilaDex.JPK.ApplicationLayer.Domain): a contractor of the JPK_KR_PD export.
namespace PrilaDex.JPK.ApplicationLayer.Domain
{
    /// <summary>
    /// A contractor of the JPK_KR_PD export.
    /// </summary>
    public class JpkKrPd_KontrahentDTO
    {
        public string Pozycja { get; set; }
        public string Nip { get; set; }
    }
}
