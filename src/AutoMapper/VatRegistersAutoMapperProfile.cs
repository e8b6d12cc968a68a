/*
 * Sets up AutoMapper mappings from four VAT-related data entities to their DTOs: register entries,
 * per-document service and exchange-rate records, register definitions and settlement settings.
 * The maps are declared once, in the profile constructor. They take effect only after the profile
 * is added to an AutoMapper configuration, and a mapper built from that configuration then
 * converts entities on request. Each map runs one way, from entity to DTO, and no ReverseMap is
 * declared, so this profile does not configure mapping a DTO back into an entity. The source
 * property names differ from the destination names, so almost every member is paired explicitly
 * instead of relying on AutoMapper's same-name convention.
 */
using AutoMapper;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.DAL.Entities;
using System;

namespace PrilaDex.FK.Api.DAL.AutoMapper
{
    /// <summary>
    /// Holds no state of its own. AutoMapper reads the map definitions from the base Profile when a
    /// configuration is built, so an instance matters only while the configuration is being set up.
    /// </summary>
    public class VatRegistersAutoMapperProfile: Profile
    {
        /// <summary>
        /// Each ForMember pairs one destination property with a source expression. A destination
        /// member with no entry falls back to AutoMapper's same-name matching. If no source
        /// property has that name, the member keeps its default value, and configuration validation
        /// reports it as unmapped. So a new entity column reaches the DTO only once a matching
        /// ForMember line is added here. The entry map uses no casts, so every value either keeps
        /// its type or goes through AutoMapper's built-in conversion to the DTO property's type.
        /// </summary>
        public VatRegistersAutoMapperProfile()
        {

            //VAT ENTRY
            CreateMap<RejestryVat, VatRegisterDTO>()
                                  .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Id))
                                  .ForMember(dest => dest.RegistryDefinitionId, opt => opt.MapFrom(src => src.Def))
                                  .ForMember(dest => dest.PeriodDate, opt => opt.MapFrom(src => src.Okres))
                                  .ForMember(dest => dest.DocumentYearId, opt => opt.MapFrom(src => src.RokDok))
                                  .ForMember(dest => dest.DocumentId, opt => opt.MapFrom(src => src.DId))
                                  .ForMember(dest => dest.ContractorId, opt => opt.MapFrom(src => src.Kontrahent))
                                  .ForMember(dest => dest.FixedContractorId, opt => opt.MapFrom(src => src.KontrahentStalyId))
                                  .ForMember(dest => dest.OneTimeContractorId, opt => opt.MapFrom(src => src.KontrahentJednId))
                                  .ForMember(dest => dest.DocumentPeriodNumber, opt => opt.MapFrom(src => src.OkrDok))
                                  .ForMember(dest => dest.DocumentName, opt => opt.MapFrom(src => src.NumerWl))
                                  .ForMember(dest => dest.DocumentDate, opt => opt.MapFrom(src => src.DataDok))
                                  .ForMember(dest => dest.ReceiptOrBusinessOperationsDate, opt => opt.MapFrom(src => src.DataWS))
                                  .ForMember(dest => dest.Nip, opt => opt.MapFrom(src => src.Nip))
                                  .ForMember(dest => dest.PurchaseRegisterType, opt => opt.MapFrom(src => src.TypAbc))
                                  .ForMember(dest => dest.NonAssignedPeriodMarker, opt => opt.MapFrom(src => src.Oczek))
                                  .ForMember(dest => dest.AccruedRegisterMarker, opt => opt.MapFrom(src => src.Nienaliczany))
                                  .ForMember(dest => dest.CorrectedDocumentDate, opt => opt.MapFrom(src => src.DataKor))
                                  .ForMember(dest => dest.CorrectedDocumentNumber, opt => opt.MapFrom(src => src.NumerKor))
                                  .ForMember(dest => dest.Rate, opt => opt.MapFrom(src => src.Stawka))
                                  .ForMember(dest => dest.GrossAmount, opt => opt.MapFrom(src => src.Brutto))
                                  .ForMember(dest => dest.NetAmount, opt => opt.MapFrom(src => src.Netto))
                                  .ForMember(dest => dest.VatAmount, opt => opt.MapFrom(src => src.Vat))
                                  .ForMember(dest => dest.PaymentAmount, opt => opt.MapFrom(src => src.DoZaplaty))
                                  .ForMember(dest => dest.PositionNumber, opt => opt.MapFrom(src => src.PozNum))
                                  .ForMember(dest => dest.SettlementId, opt => opt.MapFrom(src => src.RozId))
                                  .ForMember(dest => dest.CashMethodVatAssignmentsMarker, opt => opt.MapFrom(src => src.SOczek))
                                  .ForMember(dest => dest.Signature, opt => opt.MapFrom(src => src.Sygnatura))
                                  .ForMember(dest => dest.Marker, opt => opt.MapFrom(src => src.Znacznik))
                                  .ForMember(dest => dest.UeMarker, opt => opt.MapFrom(src => src.Ue))
                                  .ForMember(dest => dest.ServiceMarker, opt => opt.MapFrom(src => src.Usluga))
                                  .ForMember(dest => dest.CurrencyGrossAmount, opt => opt.MapFrom(src => src.BruttoWaluta))
                                  .ForMember(dest => dest.CurencyNetAmount, opt => opt.MapFrom(src => src.NettoWaluta))
                                  .ForMember(dest => dest.CurencyVatAmount, opt => opt.MapFrom(src => src.VatWaluta))
                                  .ForMember(dest => dest.VatRegisterBreakdownParentId, opt => opt.MapFrom(src => src.Rozbicie))
                                  .ForMember(dest => dest.VatRegisterBreakdownType, opt => opt.MapFrom(src => src.Dekretacja))
                                  .ForMember(dest => dest.ContractorDataId, opt => opt.MapFrom(src => src.Danekh))
                                  .ForMember(dest => dest.JpkV7Attributes, opt => opt.MapFrom(src => src.AtrJpkV7))
                                  .ForMember(dest => dest.DeliveryCountryCode, opt => opt.MapFrom(src => src.KrajDostawy))
                                  .ForMember(dest => dest.ShippingCountryCode, opt => opt.MapFrom(src => src.KrajWysylki))
                                  .ForMember(dest => dest.DeliveryKind, opt => opt.MapFrom(src => src.RodzajDostawy))
                                  .ForMember(dest => dest.OssProcedureCorrectionDate, opt => opt.MapFrom(src => src.KorektaOss))
                                  .ForMember(dest => dest.PrimaryPeriodDescription, opt => opt.MapFrom(src => src.OkresPierwotnyOpis))
                                  .ForMember(dest => dest.PeriodDescription, opt => opt.MapFrom(src => src.OkresOpis))
                                  .ForMember(dest => dest.ABCDDescription, opt => opt.MapFrom(src => src.ABCD))
                                  .ForMember(dest => dest.OssProcedureCorrectionDescription, opt => opt.MapFrom(src => src.KorektaOssOpis))
                                  .ForMember(dest => dest.MarkerDescription, opt => opt.MapFrom(src => src.ZnacznikTag))
                                  .ForMember(dest => dest.RateDescription, opt => opt.MapFrom(src => src.StawkaOpis))
                                  .ForMember(dest => dest.ContractorNumber, opt => opt.MapFrom(src => src.KontrahentNumer))
                                  .ForMember(dest => dest.DeliverKindDescription, opt => opt.MapFrom(src => src.RodzajDostawyOpis));

            // Only ExchangeRateType is produced by an explicit cast from the stored code; every
            // other member is copied as it is. A C# cast from a number to an enum does not check
            // that the number is a defined member. A stored code with no named ExchangeRateType
            // value therefore comes through as an unnamed enum value, and the mapping does not
            // fail.
            CreateMap<UslugiKursyRejestruVat, VatRegisterServiceAndExchangeRateDTO>()
                                  .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Id))
                                  .ForMember(dest => dest.YearId, opt => opt.MapFrom(src => src.RokId))
                                  .ForMember(dest => dest.DocumentId, opt => opt.MapFrom(src => src.DokId))
                                  .ForMember(dest => dest.ExtId, opt => opt.MapFrom(src => src.ExtId))
                                  .ForMember(dest => dest.ExtType, opt => opt.MapFrom(src => src.TypExt))
                                  .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.Nazwa))
                                  .ForMember(dest => dest.Value, opt => opt.MapFrom(src => src.Wartosc))
                                  .ForMember(dest => dest.Date, opt => opt.MapFrom(src => src.Data))
                                  .ForMember(dest => dest.ExchangeRateType, opt => opt.MapFrom(src => (ExchangeRateType)src.TypKursu));

            // RZs and SrTrwale are cast to RegisterType and RegisterKind with the same unchecked
            // conversion, so a stored value one past the highest defined member still maps without
            // error and simply matches no named case. DefAbc and DefStawka go to the same
            // destination names, PurchaseRegisterType and Rate, that the entry map uses for TypAbc
            // and Stawka.
            CreateMap<DefinicjeRejestrowVat, VatRegisterDefinitionDTO>()
                                  .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Id))
                                  .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.RNazwa))
                                  .ForMember(dest => dest.RegisterType, opt => opt.MapFrom(src => (RegisterType)src.RZs))
                                  .ForMember(dest => dest.CorrectionMarker, opt => opt.MapFrom(src => src.RFr))
                                  .ForMember(dest => dest.RegisterKind, opt => opt.MapFrom(src => (RegisterKind)src.SrTrwale))
                                  .ForMember(dest => dest.BlockingMarker, opt => opt.MapFrom(src => src.Zablok))
                                  .ForMember(dest => dest.PurchaseRegisterType, opt => opt.MapFrom(src => src.DefAbc))
                                  .ForMember(dest => dest.Rate, opt => opt.MapFrom(src => src.DefStawka))
                                  .ForMember(dest => dest.ConfigurablePeriodMarker, opt => opt.MapFrom(src => src.Warunkowy))
                                  .ForMember(dest => dest.ConditionalPeriodKind, opt => opt.MapFrom(src => src.OkresWarunkowy))
                                  .ForMember(dest => dest.BasePeriod, opt => opt.MapFrom(src => src.OkresPodst))
                                  .ForMember(dest => dest.ReportableMarker, opt => opt.MapFrom(src => src.Wykazuj))
                                  .ForMember(dest => dest.Flags, opt => opt.MapFrom(src => src.Flagi))
                                  .ForMember(dest => dest.CountryCode, opt => opt.MapFrom(src => src.KodKraju));

            // Only three members are configured. Any other property of VatSettlementSettingDTO is
            // filled only if UstawieniaRozliczenVat has a property with the same name, and
            // otherwise stays at its default. Rodzaj is cast to RegisterSettingKind without a
            // range check, while Typ goes into SettingValue without conversion.
            CreateMap<UstawieniaRozliczenVat, VatSettlementSettingDTO>()
                                  .ForMember(dest => dest.SettingKind, opt => opt.MapFrom(src => (RegisterSettingKind)src.Rodzaj))
                                  .ForMember(dest => dest.Date, opt => opt.MapFrom(src => src.Data))
                                  .ForMember(dest => dest.SettingValue, opt => opt.MapFrom(src => src.Typ));
        }
    }
}
