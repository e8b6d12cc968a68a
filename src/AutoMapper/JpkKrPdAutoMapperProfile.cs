using AutoMapper;
using PrilaDex.FK.Api.DAL.Entities;
using PrilaDex.JPK.ApplicationLayer.Domain;

namespace PrilaDex.FK.Api.DAL.AutoMapper
{
    /// <summary>
    /// AutoMapper profile pairing the rows that the JPK_KR_PD procedures return with the JPK
    /// export's transfer objects; the member names are the same on both sides.
    /// </summary>
    public class JpkKrPdAutoMapperProfile : Profile
    {
        public JpkKrPdAutoMapperProfile()
        {
            CreateMap<JpkKrPd_Dziennik, JpkKrPd_DziennikDTO>();
            CreateMap<JpkKrPd_Kontrahent, JpkKrPd_KontrahentDTO>();
            CreateMap<JpkKrPd_ZOiS, JpkKrPd_ZOiSDTO>();
        }
    }
}
