/*
 * Defines AutoMapper conversions between the data-access entities and the API DTOs in both
 * directions, so one mapper can turn a row into a DTO and a DTO back into a row. Most members are
 * renamed one to one. The exceptions are integer flags turned into booleans and small integer
 * codes turned into enums.
 */
using AutoMapper;
using PrilaDex.FK.Api.Interfaces.DTO;
using System;
using PrilaDex.FK.Api.DAL.Entities;
using PrilaDex.FK.Api.Interfaces.Enums;
using System.Linq.Expressions;

namespace PrilaDex.FK.Api.DAL.AutoMapper
{
    public class DALAutoMapperProfile : Profile
    {
        public DALAutoMapperProfile()
        {
            // ReverseMap inverts the plain member renames, but it cannot invert the two
            // conditional flag expressions, so the reverse map overrides them to write 1 or 0. The
            // forward flags differ: waznaNotatka is true for any nonzero value, while
            // odziedziczony is true only for exactly 1. A stored 2 therefore yields
            // IsImportantNote true but Inherited false.
            CreateMap<ZnacznikiKonta, AccountMarkersDTO>()
                .ForMember(dest => dest.YearId, opt => opt.MapFrom(src => src.rokId))
                .ForMember(dest => dest.AccountId, opt => opt.MapFrom(src => src.kontoId))
                .ForMember(dest => dest.JpkMarkerKR1, opt => opt.MapFrom(src => src.znacznikJpk1))
                .ForMember(dest => dest.JpkMarkerKR2, opt => opt.MapFrom(src => src.znacznikJpk2))
                .ForMember(dest => dest.JpkMarkerPD, opt => opt.MapFrom(src => src.znacznikJpkPd))
                .ForMember(dest => dest.Note, opt => opt.MapFrom(src => src.notatka))
                .ForMember(dest => dest.IsImportantNote, opt => opt.MapFrom(src => src.waznaNotatka == 0 ? false : true))
                .ForMember(dest => dest.Inherited, opt => opt.MapFrom(src => src.odziedziczony==1))
                .ReverseMap()
                .ForMember(dest => dest.waznaNotatka, opt => opt.MapFrom(src => src.IsImportantNote ? 1 : 0))
                .ForMember(dest => dest.odziedziczony, opt => opt.MapFrom(src => src.Inherited ? 1 : 0));

            // Numeric codes are cast straight to the enums. A stored value with no matching enum
            // member still passes through as that number instead of failing.
            CreateMap<Uklady, AccountingArrangementDTO>()
                .ForMember(dest => dest.YearId, opt => opt.MapFrom(src => src.rokId))
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.id))
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.nazwa))
                .ForMember(dest => dest.Type, opt => opt.MapFrom(src => (AccountingArrangementType)src.typ))
                .ForMember(dest => dest.Variant, opt => opt.MapFrom(src => (AccountingArrangementVariant)src.dwustronny))
                .ForMember(dest => dest.Unit, opt => opt.MapFrom(src => (AccountingArrangementUnit)src.jednostka));

            // Written out by hand instead of with ReverseMap because each enum must be cast back
            // to short. A round trip from DTO to row keeps the same numeric codes.
            CreateMap<AccountingArrangementDTO, Uklady>()
                .ForMember(dest => dest.rokId, opt => opt.MapFrom(src => src.YearId))
                .ForMember(dest => dest.id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dest => dest.nazwa, opt => opt.MapFrom(src => src.Name))
                .ForMember(dest => dest.typ, opt => opt.MapFrom(src => (short)src.Type))
                .ForMember(dest => dest.dwustronny, opt => opt.MapFrom(src => (short)src.Variant))
                .ForMember(dest => dest.jednostka, opt => opt.MapFrom(src => (short)src.Unit));
        }
    }
}
