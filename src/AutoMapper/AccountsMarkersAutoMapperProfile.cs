/*
 * Registers AutoMapper maps between persistence entities with lowercase Polish member names and
 * the DTOs the API works with. Each CreateMap call renames members explicitly. Integer columns are
 * turned into booleans or enums on the way out and back into 1/0 or short values on the way in.
 * The profile keeps no state: AutoMapper reads these rules once, when the profile is added to its
 * configuration, and applies them on every Map call.
 */
using AutoMapper;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.DAL.Entities;
using PrilaDex.FK.Api.Interfaces.DTO;

namespace PrilaDex.FK.Api.DAL.AutoMapper
{
    /// <summary>
    /// The maps take effect only after this profile is registered with the mapper configuration.
    /// </summary>
    public class AccountsMarkersAutoMapperProfile : Profile
    {
        public AccountsMarkersAutoMapperProfile()
        {
            // The flag columns map to bool with different tests. Any nonzero waznaNotatka gives
            // true, but odziedziczony gives true only when it equals 1, so a stored 2 reads as
            // false. ReverseMap inverts plain member paths such as rokId on its own, but not the
            // conditional expressions. That is why the reverse direction spells out 1/0 for both
            // flags and maps the nested account back explicitly.
            CreateMap<ZnacznikiKonta, AccountMarkersDTO>()
                .ForMember(dest => dest.YearId, opt => opt.MapFrom(src => src.rokId))
                .ForMember(dest => dest.AccountId, opt => opt.MapFrom(src => src.kontoId))
                .ForMember(dest => dest.JpkMarkerKR1, opt => opt.MapFrom(src => src.znacznikJpk1))
                .ForMember(dest => dest.JpkMarkerKR2, opt => opt.MapFrom(src => src.znacznikJpk2))
                .ForMember(dest => dest.JpkMarkerPD, opt => opt.MapFrom(src => src.znacznikJpkPd))
                .ForMember(dest => dest.Note, opt => opt.MapFrom(src => src.notatka))
                .ForMember(dest => dest.IsImportantNote, opt => opt.MapFrom(src => src.waznaNotatka == 0 ? false : true))
                .ForMember(dest => dest.Inherited, opt => opt.MapFrom(src => src.odziedziczony==1))
                .ForMember(dest => dest.Account, opt => opt.MapFrom(src => src.konto))
                .ReverseMap()
                .ForMember(dest => dest.waznaNotatka, opt => opt.MapFrom(src => src.IsImportantNote ? 1 : 0))
                .ForMember(dest => dest.odziedziczony, opt => opt.MapFrom(src => src.Inherited ? 1 : 0))
                .ForMember(dest => dest.konto, opt => opt.MapFrom(src => src.Account));

            // Only the year, the account, the two KR markers and the nested account are renamed
            // here. All other members, both ways, rely on AutoMapper matching names by convention.
            CreateMap<ZnacznikiKontaExt, AccountMarkersExtDTO>()
                .ForMember(dest => dest.YearId, opt => opt.MapFrom(src => src.rokId))
                .ForMember(dest => dest.AccountId, opt => opt.MapFrom(src => src.kontoId))
                .ForMember(dest => dest.JpkMarkerKR1, opt => opt.MapFrom(src => src.znacznikJpk1))
                .ForMember(dest => dest.JpkMarkerKR2, opt => opt.MapFrom(src => src.znacznikJpk2))
                .ForMember(dest => dest.Account, opt => opt.MapFrom(src => src.konto))
                .ReverseMap()
                .ForMember(dest => dest.konto, opt => opt.MapFrom(src => src.Account));

            // The forward map casts the stored numbers straight to enums without a range check. A
            // typ of 1 becomes the enum member with value 1, and a number with no named member
            // passes through as an unnamed enum value.
            CreateMap<Uklady, AccountingArrangementDTO>()
                .ForMember(dest => dest.YearId, opt => opt.MapFrom(src => src.rokId))
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.id))
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.nazwa))
                .ForMember(dest => dest.Type, opt => opt.MapFrom(src => (BusinessLayer.Enums.AccountingArrangementType)src.typ))
                .ForMember(dest => dest.Variant, opt => opt.MapFrom(src => (BusinessLayer.Enums.AccountingArrangementVariant)src.dwustronny))
                .ForMember(dest => dest.Unit, opt => opt.MapFrom(src => (BusinessLayer.Enums.AccountingArrangementUnit)src.jednostka));

            // The map is written out in full rather than through ReverseMap because each enum must
            // be cast back to short for the entity columns.
            CreateMap<AccountingArrangementDTO, Uklady>()
                .ForMember(dest => dest.rokId, opt => opt.MapFrom(src => src.YearId))
                .ForMember(dest => dest.id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dest => dest.nazwa, opt => opt.MapFrom(src => src.Name))
                .ForMember(dest => dest.typ, opt => opt.MapFrom(src => (short)src.Type))
                .ForMember(dest => dest.dwustronny, opt => opt.MapFrom(src => (short)src.Variant))
                .ForMember(dest => dest.jednostka, opt => opt.MapFrom(src => (short)src.Unit));

            // The forward direction copies waznaNotatka without any conversion. The reverse
            // direction writes 1 or 0 and lists every member explicitly.
            CreateMap<DaneRPD, AccountMarkersRPDDTO>()
                .ForMember(dest => dest.YearId, opt => opt.MapFrom(src => src.rokId))
                .ForMember(dest => dest.Symbol, opt => opt.MapFrom(src => src.symbol))
                .ForMember(dest => dest.Note, opt => opt.MapFrom(src => src.notatka))
                .ForMember(dest => dest.IsImportantNote, opt => opt.MapFrom(src => src.waznaNotatka))
                .ForMember(dest => dest.CorrectionAmount, opt => opt.MapFrom(src => src.kwotaKorekty))
                .ForMember(dest => dest.CalculatedAmount, opt => opt.MapFrom(src => src.kwotaObliczona))
                .ForMember(dest => dest.FinalAmount, opt => opt.MapFrom(src => src.kwotaFinalna))
                .ReverseMap()
                .ForMember(dest => dest.waznaNotatka, opt => opt.MapFrom(src => src.IsImportantNote ? 1 : 0))
                .ForMember(dest => dest.rokId, opt => opt.MapFrom(src => src.YearId))
                .ForMember(dest => dest.symbol, opt => opt.MapFrom(src => src.Symbol))
                .ForMember(dest => dest.notatka, opt => opt.MapFrom(src => src.Note))
                .ForMember(dest => dest.kwotaKorekty, opt => opt.MapFrom(src => src.CorrectionAmount))
                .ForMember(dest => dest.kwotaObliczona, opt => opt.MapFrom(src => src.CalculatedAmount))
                .ForMember(dest => dest.kwotaFinalna, opt => opt.MapFrom(src => src.FinalAmount));

            // This map runs one way only. SaldoWn and SaldoMa become Wn and Ma, and no reverse map
            // is set up.
            CreateMap<MarkerBalance, MarkerBalanceDTO>()
                .ForMember(dest => dest.ZnacznikPd, opt => opt.MapFrom(src => src.ZnacznikPd))
                .ForMember(dest => dest.Wn, opt => opt.MapFrom(src => src.SaldoWn))
                .ForMember(dest => dest.Ma, opt => opt.MapFrom(src => src.SaldoMa));
        }
    }
}
