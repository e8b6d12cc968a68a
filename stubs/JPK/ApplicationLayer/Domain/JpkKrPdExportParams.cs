// Stand-in for the maker's JPK module (PrilaDex.JPK.ApplicationLayer.Domain): the parameters of a
// JPK_KR_PD export.
namespace PrilaDex.JPK.ApplicationLayer.Domain
{
    /// <summary>
    /// JPK export parameters with the JPK_KR_PD setting of overriding markers (KR ext).
    /// </summary>
    public class JpkKrPdExportParams : JpkExportParams
    {
        public bool? IsJpkKrMarkersOverridingEnabled { get; set; }
    }
}
