/*
 * Maps template-or-tag name records between entity and DTO in both directions, renaming fields one
 * to one and casting integer Super to the ParentIdType enum and back.
 */
using AutoMapper;
using PrilaDex.FK.Api.BusinessLayer.DTO.PrilaDex.FK.Api.DAL.Dto;
using PrilaDex.FK.Api.DAL.Entities;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.DAL.AutoMapper;

namespace PrilaDex.FK.Api.DAL.AutoMapper
{
    class TemplateOrTagNameAutoMapperProfile : Profile
    {
        public TemplateOrTagNameAutoMapperProfile()
        {
            CreateMap<NazwaWzorcaLubZnacznika, TemplateOrTagNameDTO>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dest => dest.YearId, opt => opt.MapFrom(src => src.RokId))
                .ForMember(dest => dest.ParentId, opt => opt.MapFrom(src => (ParentIdType)src.Super))
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.Nazwa));

            CreateMap<TemplateOrTagNameDTO, NazwaWzorcaLubZnacznika>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dest => dest.RokId, opt => opt.MapFrom(src => src.YearId))
                .ForMember(dest => dest.Super, opt => opt.MapFrom(src => (int)src.ParentId))
                .ForMember(dest => dest.Nazwa, opt => opt.MapFrom(src => src.Name));
        }
    }
}
