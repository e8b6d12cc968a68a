/*
 * Defines AutoMapper mappings between database entities with Polish member names and English-named
 * DTOs for import reconciliation, import logs, import profiles and KSeF reconciliation templates.
 * The first three maps use ReverseMap, so one member list serves both directions. The template
 * mapping is instead declared once per direction because two of its members need casts between
 * stored numbers and enums. AutoMapper runs this constructor and collects the maps when the
 * profile is added to a mapper configuration.
 */
using AutoMapper;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.DAL.Entities;

namespace PrilaDex.FK.Api.DAL.AutoMapper
{
    public class KSeFAutoMapperProfile : Profile
    {
        public KSeFAutoMapperProfile()
        {
            // Each MapFrom here is a plain property access, which is what lets ReverseMap invert
            // it, so mapping the DTO back fills id, idLog and the rest from the matching DTO
            // members.
            CreateMap<UzgodnienieImportu, ImportReconciliationDTO>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.id))
                .ForMember(dest => dest.LogId, opt => opt.MapFrom(src => src.idLog))
                .ForMember(dest => dest.ProfileId, opt => opt.MapFrom(src => src.idProfilu))
                .ForMember(dest => dest.Type, opt => opt.MapFrom(src => src.typ))
                .ForMember(dest => dest.Sender, opt => opt.MapFrom(src => src.nad))
                .ForMember(dest => dest.Receiver, opt => opt.MapFrom(src => src.odb))
                .ForMember(dest => dest.YearId, opt => opt.MapFrom(src => src.rokId))
                .ReverseMap();
            // Follows the same pattern as the reconciliation map: each value, including the
            // operation timestamp, is copied unchanged in both directions with no conversion.
            CreateMap<ImportLog, ImportLogDTO>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.id))
                .ForMember(dest => dest.ProfileId, opt => opt.MapFrom(src => src.idProfilu))
                .ForMember(dest => dest.Operation, opt => opt.MapFrom(src => src.operacja))
                .ForMember(dest => dest.User, opt => opt.MapFrom(src => src.uzytkownik))
                .ForMember(dest => dest.OperationDateTime, opt => opt.MapFrom(src => src.dataCzasOperacji))
                .ForMember(dest => dest.Sender, opt => opt.MapFrom(src => src.nadawca))
                .ForMember(dest => dest.Remarks, opt => opt.MapFrom(src => src.uwagi))
                .ReverseMap();
            // Profile settings such as the directories, the file mask and the boolean flags are
            // copied as they are. Members not listed here fall back to AutoMapper's name matching.
            CreateMap<ProfilImportu, ImportProfileDTO>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.id))
                .ForMember(dest => dest.ProfileName, opt => opt.MapFrom(src => src.nazwaProfilu))
                .ForMember(dest => dest.User, opt => opt.MapFrom(src => src.uzytkownik))
                .ForMember(dest => dest.DataDirectory, opt => opt.MapFrom(src => src.katalogDanych))
                .ForMember(dest => dest.FileMask, opt => opt.MapFrom(src => src.maskaPlikow))
                .ForMember(dest => dest.Template, opt => opt.MapFrom(src => src.szablon))
                .ForMember(dest => dest.ReturnDirectory, opt => opt.MapFrom(src => src.katalogZwrotny))
                .ForMember(dest => dest.ArchiveDirectory, opt => opt.MapFrom(src => src.katalogArchiwum))
                .ForMember(dest => dest.ConfirmToArchive, opt => opt.MapFrom(src => src.potwierdzDoArchiwum))
                .ForMember(dest => dest.DeleteAfterImport, opt => opt.MapFrom(src => src.usunPoWczytaniu))
                .ForMember(dest => dest.IsTemplate, opt => opt.MapFrom(src => src.wzorcowy))
                .ForMember(dest => dest.AutoCheck, opt => opt.MapFrom(src => src.autosprawdzanie))
                .ForMember(dest => dest.XsltTemplate, opt => opt.MapFrom(src => src.szablonXSLT))
                .ForMember(dest => dest.IsViaPWF, opt => opt.MapFrom(src => src.czyViaPWF))
                .ReverseMap();
            // Rodzaj and Typ are cast to enums. A C# enum cast does not check its value, so a
            // stored 99 with no named member still becomes (InvoiceBoundEnumType)99 rather than
            // failing.
            CreateMap<KsefWzorceUzgodnienia, KsefReconciliationTemplateDTO>()
                .ForMember(dest => dest.Nip, opt => opt.MapFrom(src => src.Nip))
                .ForMember(dest => dest.Kind, opt => opt.MapFrom(src => (Lorvomex.PL.Common.eArchive.DTO.InvoiceBoundEnumType)src.Rodzaj))
                .ForMember(dest => dest.Type, opt => opt.MapFrom(src => (Lorvomex.PL.Common.eArchive.DTO.RodzajFaktury)src.Typ))
                .ForMember(dest => dest.TemplateId, opt => opt.MapFrom(src => src.IdWzorca))
                .ForMember(dest => dest.YearId, opt => opt.MapFrom(src => src.RokId));
            // The reverse map is written out because ReverseMap cannot invert a cast. Casting an
            // enum back to int gives its underlying number, so a value that came in as 99 is
            // stored again as 99.
            CreateMap<KsefReconciliationTemplateDTO, KsefWzorceUzgodnienia>()
                .ForMember(dest => dest.Nip, opt => opt.MapFrom(src => src.Nip))
                .ForMember(dest => dest.Rodzaj, opt => opt.MapFrom(src => (int)src.Kind))
                .ForMember(dest => dest.Typ, opt => opt.MapFrom(src => (int)src.Type))
                .ForMember(dest => dest.IdWzorca, opt => opt.MapFrom(src => src.TemplateId))
                .ForMember(dest => dest.RokId, opt => opt.MapFrom(src => src.YearId));
        }
    }
}
