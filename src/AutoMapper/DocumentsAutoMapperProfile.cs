/*
 * Configures AutoMapper to turn four database entity types into API DTOs: documents, document
 * features, accounting records and document definitions. Each entity property is paired with its
 * DTO property by hand because the names differ, so renaming a property on either side means
 * editing the matching ForMember line here. Two numeric columns are cast to enums, and one member
 * is built from a child collection. Every map runs only from entity to DTO, with no reverse map
 * configured.
 */
using System.Linq;
using AutoMapper;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.DAL.Entities;

namespace PrilaDex.FK.Api.DAL.AutoMapper
{
    /// <summary>
    /// Holds only mapping configuration and no state. All four maps are registered in the
    /// constructor, so they become available once AutoMapper builds its configuration from this
    /// profile, and no other setup call is needed. Any DTO member not named in a ForMember call
    /// falls back to AutoMapper's usual matching by name. For DocumentFeaturesDTO, for example,
    /// only the five listed members are paired explicitly.
    /// </summary>
    public class DocumentsAutoMapperProfile : Profile
    {
        /// <summary>
        /// The order of the ForMember calls does not change the result, because each one configures
        /// a single destination member. For DocumentDTO, Position is ignored, so mapping never sets
        /// it and it keeps whatever value the DTO is given elsewhere. The Wzorzec and DWzor values
        /// become DocumentPattern and DZs becomes RegisterType through plain C# enum casts, which
        /// never throw. A number with no named member simply becomes an unnamed enum value: DZs =
        /// 99 yields (RegisterType)99 if 99 is not defined. For AccountingRecordDTO, Marks holds
        /// the Nazwa of each feature whose TypCechy is set, skipping those where it is null. Three
        /// features, one with no TypCechy, give two names. A null Cechy collection gives a null
        /// Marks rather than an empty list, while an empty collection gives an empty list.
        /// </summary>
        public DocumentsAutoMapperProfile()
        {
            // Dokumenty
            CreateMap<Dokumenty, DocumentDTO>()
                .ForMember(dest => dest.YearId, opt => opt.MapFrom(src => src.RokId))
                .ForMember(dest => dest.Source, opt => opt.MapFrom(src => src.Zrodlo))
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dest => dest.Errors, opt => opt.MapFrom(src => src.Errors))
                .ForMember(dest => dest.Shortcut, opt => opt.MapFrom(src => src.Skrot))
                .ForMember(dest => dest.Number, opt => opt.MapFrom(src => src.Numer))
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.Nazwa))
                .ForMember(dest => dest.Content, opt => opt.MapFrom(src => src.Tresc))
                .ForMember(dest => dest.IntroductionDate, opt => opt.MapFrom(src => src.Datawpr))
                .ForMember(dest => dest.DocumentDate, opt => opt.MapFrom(src => src.Datadok))
                .ForMember(dest => dest.PeriodDate, opt => opt.MapFrom(src => src.Dataokr))
                .ForMember(dest => dest.OperationDate, opt => opt.MapFrom(src => src.DataOper))
                .ForMember(dest => dest.ReceiptDate, opt => opt.MapFrom(src => src.Datawpl))
                .ForMember(dest => dest.SettlementId, opt => opt.MapFrom(src => src.IdRozrach))
                .ForMember(dest => dest.Amount, opt => opt.MapFrom(src => src.Kwota))
                .ForMember(dest => dest.CurrencyAmount, opt => opt.MapFrom(src => src.Wkwota))
                .ForMember(dest => dest.TotalAmount, opt => opt.MapFrom(src => src.KwotaZRow))
                .ForMember(dest => dest.Table, opt => opt.MapFrom(src => src.Tabela))
                .ForMember(dest => dest.CourseType, opt => opt.MapFrom(src => src.Typkursu))
                .ForMember(dest => dest.Currency, opt => opt.MapFrom(src => src.Waluta))
                .ForMember(dest => dest.CorrectionName, opt => opt.MapFrom(src => src.NazwaKor))
                .ForMember(dest => dest.CorrectionDate, opt => opt.MapFrom(src => src.DataKor))
                .ForMember(dest => dest.PeriodNumberingTemplateType, opt => opt.MapFrom(src => src.Okres))
                .ForMember(dest => dest.Signature, opt => opt.MapFrom(src => src.Sygnatura))
                .ForMember(dest => dest.ContractorId, opt => opt.MapFrom(src => src.Kontrahent))
                .ForMember(dest => dest.Nip, opt => opt.MapFrom(src => src.Nip))
                .ForMember(dest => dest.Automatical, opt => opt.MapFrom(src => src.Automat))
                .ForMember(dest => dest.Flag, opt => opt.MapFrom(src => src.Flag))
                .ForMember(dest => dest.PostingJournalPeriod, opt => opt.MapFrom(src => src.OkresDK))
                .ForMember(dest => dest.PostingJournalNumber, opt => opt.MapFrom(src => src.NumerDK))
                .ForMember(dest => dest.CashReportInitialBalance, opt => opt.MapFrom(src => src.SaldoPoczRK))
                .ForMember(dest => dest.CashReportOfAccountingRecordsBalance, opt => opt.MapFrom(src => src.SaldoZapRK))
                .ForMember(dest => dest.YearEndTransferPostingMarker, opt => opt.MapFrom(src => src.PrzeksKR))
                .ForMember(dest => dest.Pattern, opt => opt.MapFrom(src => (DocumentPattern)src.Wzorzec))
                .ForMember(dest => dest.NonIncludedInRegisterAmount, opt => opt.MapFrom(src => src.KwotaPozaRej))
                .ForMember(dest => dest.ExchangeRate, opt => opt.MapFrom(src => src.Kurs))
                .ForMember(dest => dest.EuroExchangeRate, opt => opt.MapFrom(src => src.KursEuro))
                .ForMember(dest => dest.LogId, opt => opt.MapFrom(src => src.IdLog))
                .ForMember(dest => dest.Flags, opt => opt.MapFrom(src => src.Flagi))
                .ForMember(dest => dest.OffBalanceSheetPostingsAdditionalAmount, opt => opt.MapFrom(src => src.KwotaDZPB))
                .ForMember(dest => dest.Marker, opt => opt.MapFrom(src => src.Znacznik))
                .ForMember(dest => dest.TemplateId, opt => opt.MapFrom(src => src.TemplateId))
                .ForMember(dest => dest.TriangularTransactionContractor, opt => opt.MapFrom(src => src.KontrahentTT))
                .ForMember(dest => dest.UniqueDocumentId, opt => opt.MapFrom(src => src.Uid))
                .ForMember(dest => dest.DocumentRepositoryStatus, opt => opt.MapFrom(src => src.EStatus))
                .ForMember(dest => dest.LorvomexConnectDocumentStatus, opt => opt.MapFrom(src => src.SDstatus))
                .ForMember(dest => dest.ContractorDataId, opt => opt.MapFrom(src => src.Danekh))
                .ForMember(dest => dest.PostingJournalType, opt => opt.MapFrom(src => src.RodzajDK))
                .ForMember(dest => dest.SplitPaymentFlags, opt => opt.MapFrom(src => src.MppFlags))
                .ForMember(dest => dest.StandardAuditFileV7Attributes, opt => opt.MapFrom(src => src.AtrJpkV7))
                .ForMember(dest => dest.CustomsClearanceDate, opt => opt.MapFrom(src => src.Dataodprawy))
                .ForMember(dest => dest.KsefStatus, opt => opt.MapFrom(src => src.StatusKsef))
                .ForMember(dest => dest.DocumentRepositoryGuid, opt => opt.MapFrom(src => src.GuidEarch))
                .ForMember(dest => dest.KsefNumber, opt => opt.MapFrom(src => src.NumerKsef))
                .ForMember(dest => dest.PaymentTerm, opt => opt.MapFrom(src => src.TerminPlatnosci))
                .ForMember(dest => dest.PayDate, opt => opt.MapFrom(src => src.DataZaplaty))
                .ForMember(dest => dest.Origin, opt => opt.MapFrom(src => src.Pochodzenie))
                .ForMember(dest => dest.KsefDate, opt => opt.MapFrom(src => src.DataWystawieniaKsef))
                .ForMember(dest => dest.KsefCorrectionNumber, opt => opt.MapFrom(src => src.NumerKsefKor))
                .ForMember(dest => dest.ReferenceNumber, opt => opt.MapFrom(src => src.NrReferencyjny))
                .ForMember(dest => dest.ExternalGuid, opt => opt.MapFrom(src => src.ExternalGuid))
                .ForMember(dest => dest.ContractorSellerOrBuyerId, opt => opt.MapFrom(src => src.KontrahentSprzedawcaLubNabywca))
                .ForMember(dest => dest.ContractorSellerOrBuyerDataId, opt => opt.MapFrom(src => src.DanekhSprzedawcaLubNabywca))
                .ForMember(dest => dest.Position, opt => opt.Ignore());

            // CechyDokumentu
            CreateMap<CechyDokumentu, DocumentFeaturesDTO>()
                .ForMember(dest => dest.YearId, opt => opt.MapFrom(src => src.RokId))
                .ForMember(dest => dest.Kind, opt => opt.MapFrom(src => src.Rodzaj))
                .ForMember(dest => dest.Type, opt => opt.MapFrom(src => src.Typ))
                .ForMember(dest => dest.Parent, opt => opt.MapFrom(src => src.Ojciec))
                .ForMember(dest => dest.Value, opt => opt.MapFrom(src => src.Wartosc));

            // Zapisy
            CreateMap<Zapisy, AccountingRecordDTO>()
                .ForMember(dest => dest.YearId, opt => opt.MapFrom(src => src.RokId))
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dest => dest.Currency, opt => opt.MapFrom(src => src.Waluta))
                .ForMember(dest => dest.Table, opt => opt.MapFrom(src => src.Tabela))
                .ForMember(dest => dest.SettlementId, opt => opt.MapFrom(src => src.IdDlaRozliczen))
                .ForMember(dest => dest.DocumentId, opt => opt.MapFrom(src => src.Dokument))
                .ForMember(dest => dest.Position, opt => opt.MapFrom(src => src.Pozycja))
                .ForMember(dest => dest.BreakdownNumber, opt => opt.MapFrom(src => src.Rozbicie))
                .ForMember(dest => dest.DescriptionType, opt => opt.MapFrom(src => src.Typopisu))
                .ForMember(dest => dest.BreakdownNumberType, opt => opt.MapFrom(src => src.TypRozb))
                .ForMember(dest => dest.Amount, opt => opt.MapFrom(src => src.Kwota))
                .ForMember(dest => dest.CurrencyAmount, opt => opt.MapFrom(src => src.Wkwota))
                .ForMember(dest => dest.ParallelPostingMarker, opt => opt.MapFrom(src => src.ZapisRownolegly))
                .ForMember(dest => dest.DecreePage, opt => opt.MapFrom(src => src.Strona))
                .ForMember(dest => dest.Automaton, opt => opt.MapFrom(src => src.Automat))
                .ForMember(dest => dest.CashAccountMarker, opt => opt.MapFrom(src => src.KontoRap))
                .ForMember(dest => dest.PeriodDate, opt => opt.MapFrom(src => src.Dataokr))
                .ForMember(dest => dest.AccountingRecordDate, opt => opt.MapFrom(src => src.DataZap))
                .ForMember(dest => dest.Description, opt => opt.MapFrom(src => src.Opis))
                .ForMember(dest => dest.Synthetic, opt => opt.MapFrom(src => src.Synt))
                .ForMember(dest => dest.Position1, opt => opt.MapFrom(src => src.Poz1))
                .ForMember(dest => dest.Position2, opt => opt.MapFrom(src => src.Poz2))
                .ForMember(dest => dest.Position3, opt => opt.MapFrom(src => src.Poz3))
                .ForMember(dest => dest.Position4, opt => opt.MapFrom(src => src.Poz4))
                .ForMember(dest => dest.Position5, opt => opt.MapFrom(src => src.Poz5))
                .ForMember(dest => dest.Course, opt => opt.MapFrom(src => src.Kurs))
                .ForMember(dest => dest.ExchangeRateDifferencesTransferMarker, opt => opt.MapFrom(src => src.Przeks))
                .ForMember(dest => dest.DocumentNumber, opt => opt.MapFrom(src => src.NumerDok))
                .ForMember(dest => dest.OffsetAccountBreakdownsMarker, opt => opt.MapFrom(src => src.NrRozbKP))
                .ForMember(dest => dest.CourseType, opt => opt.MapFrom(src => src.Typkursu))
                .ForMember(dest => dest.YearEndTransferPostings, opt => opt.MapFrom(src => src.PrzeksKR))
                .ForMember(dest => dest.EuroCourse, opt => opt.MapFrom(src => src.KursEuro))
                .ForMember(dest => dest.TransferPostingsAmount, opt => opt.MapFrom(src => src.PrzeksKwota))
                .ForMember(dest => dest.TransferPostingsCourse, opt => opt.MapFrom(src => src.PrzeksKurs))
                .ForMember(dest => dest.TransferPostingsDate, opt => opt.MapFrom(src => src.PrzeksData))
                .ForMember(dest => dest.ContractId, opt => opt.MapFrom(src => src.KontraktId))
                .ForMember(dest => dest.AccountingRecordVatMarker, opt => opt.MapFrom(src => src.ZapisVat))
                .ForMember(dest => dest.UniqueDocumentId, opt => opt.MapFrom(src => src.Uid))
                .ForMember(dest => dest.KPKWDate, opt => opt.MapFrom(src => src.DataKPKW))
                .ForMember(dest => dest.Marks, opt => opt.MapFrom(src => src.Cechy != null
                    ? src.Cechy.Where(c => c.TypCechy != null)
                             .Select(c => c.TypCechy.Nazwa)
                             .ToList()
                    : null));

            // DefinicjeDokumentow
            CreateMap<DefinicjeDokumentow, DocumentDefinitionDTO>()
                .ForMember(dest => dest.YearId, opt => opt.MapFrom(src => src.RokId))
                .ForMember(dest => dest.DocumentShortcut, opt => opt.MapFrom(src => src.DSkrot))
                .ForMember(dest => dest.DocumentPattern, opt => opt.MapFrom(src => (DocumentPattern)src.DWzor))
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dest => dest.FullName, opt => opt.MapFrom(src => src.DNazwa))
                .ForMember(dest => dest.Register, opt => opt.MapFrom(src => src.Rejestr))
                .ForMember(dest => dest.DocumentForm, opt => opt.MapFrom(src => src.DForm))
                .ForMember(dest => dest.RegisterType, opt => opt.MapFrom(src => (RegisterType)src.DZs))
                .ForMember(dest => dest.ActiveMarker, opt => opt.MapFrom(src => src.DAktywny))
                .ForMember(dest => dest.InvoiceBillMarker, opt => opt.MapFrom(src => src.DFR))
                .ForMember(dest => dest.CorrectionMarker, opt => opt.MapFrom(src => src.Korekta))
                .ForMember(dest => dest.AutomaticTransactionMarker, opt => opt.MapFrom(src => src.AutoTrans))
                .ForMember(dest => dest.TimeIntervalMarker, opt => opt.MapFrom(src => src.TerminTrans))
                .ForMember(dest => dest.PostingPeriodMarker, opt => opt.MapFrom(src => src.KonfOkres))
                .ForMember(dest => dest.CashAccount, opt => opt.MapFrom(src => src.KontoKasy))
                .ForMember(dest => dest.ExtendedDecreesMarker, opt => opt.MapFrom(src => src.DED))
                .ForMember(dest => dest.CurrencyRegisterVatMarker, opt => opt.MapFrom(src => src.VatWal))
                .ForMember(dest => dest.Currency, opt => opt.MapFrom(src => src.Waluta))
                .ForMember(dest => dest.UeMarker, opt => opt.MapFrom(src => src.DUE))
                .ForMember(dest => dest.ServiceMarker, opt => opt.MapFrom(src => src.DUsl))
                .ForMember(dest => dest.RegisterPeriodMarker, opt => opt.MapFrom(src => src.VatOkres))
                .ForMember(dest => dest.SpecialDocumentRegisterPeriodMarker, opt => opt.MapFrom(src => src.Rejestr2))
                .ForMember(dest => dest.AllowZeroMarker, opt => opt.MapFrom(src => src.DZero))
                .ForMember(dest => dest.Flags, opt => opt.MapFrom(src => src.Flagi));
        }
    }
}
