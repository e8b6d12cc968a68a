/*
 * Turns a serialized accounting document element into a preview DTO and serializes that DTO into
 * an XDocument. GenerateStructuredXmlAsync deserializes the element, gives up with null when that
 * fails or the document part is absent, and otherwise hands the entity and the current user's
 * login to Map. Map copies header, contractor, journal-entry and VAT-register data and looks up
 * the document type's full name in the current year's definitions. It takes the totals, correction
 * flag and VAT rate from CalculateAmounts. CalculateAmounts prefers summed VAT registers and
 * otherwise derives totals from journal entries at position 0.
 */
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.DAL.Entities;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.DTO.Cloud;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.Users.Interfaces.Services;
using Lorvomex.Business.Cloud.Interfaces.DTO;
using Lorvomex.Business.Cloud.Interfaces.Helpers;
using Lorvomex.Business.Cloud.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace PrilaDex.FK.Api.DAL.Services.Cloud
{
    public class AccountingCloudDocumentXmlMappingService : ICloudDocumentXmlMappingService
    {
        private readonly ILoginService _loginService;
        private readonly IDocumentDefinitionRepository _documentDefinitionRepository;

        private readonly IDateProvider _dateProvider;

        public AccountingCloudDocumentXmlMappingService(
            ILoginService loginService,
            IDocumentDefinitionRepository documentDefinitionRepository,
            IDateProvider dateProvider)
        {
            this._loginService = loginService;
            this._documentDefinitionRepository = documentDefinitionRepository;
            this._dateProvider = dateProvider;
        }

        public async Task<XDocument> GenerateStructuredXmlAsync(XElement xmlElement)
        {
            // A failed deserialization and a missing Dokument section both yield null rather than
            // an exception.
            if (XmlSerializationHelper.TryDeserialize<AccountingDocumentEntity>(xmlElement, out AccountingDocumentEntity doc)
                && doc.Dokument!=null)
            {
                // The login of whoever is logged on when this runs is recorded as the issuer.
                var preview=Map(doc, _loginService.CurrentUser.Login);

                return await XmlSerializationHelper.SerializeToXDocumentAsync(preview);
            }

            return null;
        }

        private AccountingDocumentPreviewDto Map(AccountingDocumentEntity doc, string issuerLogin)
        {
            (
                decimal? totalNetto,
                decimal? totalVat,
                decimal? totalBrutto,
                bool? IsCorrection,
                decimal? VatRate
            ) = CalculateAmounts(doc);

            // A null currency is treated as PLN; this value sets Currency and decides whether Paid
            // uses Kwota or KwotaWal.
            var waluta = doc.Dokument.Waluta ?? "PLN";

            var zapisy = doc.Dokument.Zapisy ?? new List<Zapis>();
            var rejestry = doc.Dokument.Rejestry ?? new List<RejestrVat>();

            short yearId=_dateProvider.GetCurrentYearId();

            // Takes the first definition for the current year whose shortcut equals SymbolFK by
            // ordinal comparison; when none matches, the full name falls back to SymbolFK itself.
            var documentTypeFullName = _documentDefinitionRepository.ReadDocumentDefinitions(yearId)
                .FirstOrDefault(x => x.DocumentShortcut.Equals(doc.Dokument.SymbolFK))?.FullName;

            // Guid.Parse throws when Dokument.Guid is not a valid GUID string. PaymentDeadline is
            // set only while DoZaplaty is positive. Paid subtracts DoZaplaty from Kwota only when
            // the currency is exactly "PLN", otherwise from KwotaWal: Kwota 1230 with DoZaplaty
            // 230 gives 1000. Without a contractor, name, NIP and country become empty strings,
            // while the address parts and ContractorId stay null.
            var dto = new AccountingDocumentPreviewDto
            {
                DocumentStatusDescription = doc.Dokument.Status,
                DocumentTypeShortcut = doc.Dokument.SymbolFK,
                DocumentTypeFullName = documentTypeFullName ?? doc.Dokument.SymbolFK,
                DocumentNumber = doc.Dokument.NrReferencyjny,
                NumberKsef = doc.Dokument.KsefNumber,
                OperationDate = doc.Dokument.Data,
                ReceivedDate = doc.Dokument.DataWpl,
                ContractorData = new ContractorData
                {
                    Name = doc.Kontrahent?.Nazwa ?? "",
                    Nip = doc.Kontrahent?.Nip ?? "",
                    Address = new Address
                    {
                        Street = doc.Kontrahent?.Ulica,
                        HouseNo = doc.Kontrahent?.Dom,
                        ApartmentNo = doc.Kontrahent?.Lokal,
                        PostalCode = doc.Kontrahent?.KodPocztowy,
                        Place = doc.Kontrahent?.Miejscowosc,
                        Country = doc.Kontrahent?.Kraj?.Nazwa ?? ""
                    }
                },
                ContractorId = doc.Kontrahent?.Id,
                DataWystawieniaKsef = doc.Dokument.KsefDate,
                Description = doc.Dokument.OpisFK,
                Guid = Guid.Parse(doc.Dokument.Guid),
                IsCorrection = IsCorrection,
                Currency = waluta,
                ToPay = doc.Dokument.DoZaplaty,
                PaymentDeadline = doc.Dokument.DoZaplaty > 0 ? (DateTime?)doc.Dokument.TerminPlatnosci : null,
                Paid = waluta == "PLN"
                    ? doc.Dokument.Kwota - doc.Dokument.DoZaplaty
                    : doc.Dokument.KwotaWal - doc.Dokument.DoZaplaty,
                IssueDate = doc.Dokument.DataWystawieniaObca,
                Jpk = doc.Dokument.Jpk,
                Name = doc.Dokument.FkNazwa,
                IssuerLogin = issuerLogin,

                // Tablica InvoiceEntries
                //Mapowanie Zapis na InvoiceEntry
                InvoiceEntries = zapisy
                        .GroupBy(z => new { z.Pozycja, z.ZapisRownolegly })
                        .Select(g =>
                        {
                            // Entries are grouped by position and parallel-entry value; only the
                            // first WN entry becomes the debit side and the first MA entry the
                            // credit side, so further entries on the same side are dropped. A
                            // missing side gives an empty account and a zero amount.
                            var debit = g.FirstOrDefault(z => z.Strona == "WN");
                            var credit = g.FirstOrDefault(z => z.Strona == "MA");
                            // A side counts as foreign only when its currency is non-blank and not
                            // PLN; its amount then comes from KwotaWal, otherwise from Kwota.
                            bool isDebitForeign = debit != null && !string.IsNullOrWhiteSpace(debit.Waluta) && debit.Waluta != "PLN";
                            bool isCreditForeign = credit != null && !string.IsNullOrWhiteSpace(credit?.Waluta) && credit.Waluta != "PLN";
                            // A PLN side takes the other side's currency when that side is
                            // foreign. A PLN debit paired with a EUR credit is labelled EUR on
                            // both sides, while DebitAmount stays the PLN Kwota.
                            return new InvoiceEntry
                            {
                                Position = g.Key.Pozycja,
                                IsParallel = g.Key.ZapisRownolegly > 0,
                                Description = debit?.Opis ?? credit?.Opis ?? "",
                                DebitAccount = debit?.Konto ?? "",
                                DebitAmount = isDebitForeign ? debit?.KwotaWal ?? 0 : debit?.Kwota ?? 0,
                                DebitCurrency = !isDebitForeign ? (!isCreditForeign ? "PLN" : credit?.Waluta) : debit?.Waluta,
                                CreditAccount = credit?.Konto ?? "",
                                CreditAmount = isCreditForeign ? credit?.KwotaWal ?? 0 : credit?.Kwota ?? 0,
                                CreditCurrency = !isCreditForeign ? (!isDebitForeign ? "PLN" : debit?.Waluta) : credit?.Waluta,
                            };
                        })
                        .ToList(),

                // Tablica InvoiceRegistries
                // Mapowanie VatRejestr na InvoiceRegister
                InvoiceRegisters = rejestry.Select(r => new InvoiceRegistry
                {
                    NetAmount = r.Netto,
                    VatAmount = r.Vat,
                    GrossAmount = r.Brutto,
                    CurrencyNetAmount = r.NettoWaluta,
                    CurrencyVatAmount = r.VatWaluta,
                    CurrencyGrossAmount = r.BruttoWaluta,
                    VatRate = r.StawkaVat
                }).ToList(),
                Value = totalNetto,
                ValueVat = totalVat,
                ValueGross = totalBrutto,
                VatRate = VatRate
            };

            return dto;
        }

        /// <summary>
        /// Calculates total amounts and IsCorrection flag based on 'rejestry'
        /// (for header/correction rows) or on 'zapisy' (position 0) when no registry exists.
        ///
        /// Selects PLN or foreign currency amounts depending on document currency.
        /// Correction document is determined by 'nazwa_kor' field.
        /// </summary>
        /// <param name="doc">Accounting document.</param>
        /// <returns>
        /// Tuple:
        /// - Item1: System.Nullable{System.Decimal} Net amount (suma netto) or null if not determined.
        /// - Item2: System.Nullable{System.Decimal} VAT amount (suma vat) or null if not determined.
        /// - Item3: System.Nullable{System.Decimal} Gross amount (suma brutto) or null if not determined.
        /// - Item4: System.Nullable{System.Boolean} IsCorrection flag: true when 'nazwa_kor' has a value.
        /// - Item5: System.Nullable{System.Decimal} VatRate: calculated VAT rate.
        /// </returns>
        private (decimal? TotalNetto, decimal? TotalVat, decimal? TotalBrutto, bool? IsCorrection, decimal? VatRate) CalculateAmounts(AccountingDocumentEntity doc)
        {
            //Zapisy
            var zapisy = doc.Dokument.Zapisy ?? new List<Zapis>();

            //Rejestry
            var rejestry = doc.Dokument.Rejestry;

            // Unlike Map, a whitespace-only currency also counts as PLN here; the result picks PLN
            // or foreign amounts for registers and for the fallback document amount.
            var waluta = doc.Dokument.Waluta ?? "PLN";
            bool isDocPln = string.IsNullOrWhiteSpace(waluta) || waluta == "PLN";

            //Is correction: nazwa_kor is set and not empty
            bool isCorrection = !string.IsNullOrEmpty(doc.Dokument.NazwaKor);

            decimal? netto = null;
            decimal? vat = null;
            decimal? brutto = null;
            decimal? vatRate = null;

            // Registers are used only when the list exists and has at least one row; all rows are
            // summed, whatever their rate.
            if (rejestry != null && rejestry.Count > 0)
            {
                //I case: Registry available
                //Depends on document currency: PLN or coT
                //Values are retrieved from registries by currency
                netto = isDocPln ? rejestry.Sum(r => r.Netto) : rejestry.Sum(r => r.NettoWaluta);
                vat = isDocPln ? rejestry.Sum(r => r.Vat) : rejestry.Sum(r => r.VatWaluta);
                brutto = isDocPln ? rejestry.Sum(r => r.Brutto) : rejestry.Sum(r => r.BruttoWaluta);

                // VatRate obliczenie oparte na sumach
                if (netto.HasValue && netto != 0 && vat.HasValue)
                {
                    // The rate is a percentage rounded to two places, e.g. VAT 23 on net 100 gives
                    // 23.00; the zero check keeps the division safe.
                    vatRate = Math.Round(vat.Value / netto.Value * 100, 2);
                }
            }
            else
            {
                //II case: No registry - create registry on fly from zapisy  

                //1. Zapisy z poz_offset == 0
                var zapisyPoz0 = zapisy.Where(z => z.Pozycja == 0).ToList();

                //2. Calculate isEntryPln - check whether those items have PLN values

                bool isEntryPln = string.IsNullOrWhiteSpace(zapisyPoz0.FirstOrDefault()?.Waluta) || zapisyPoz0.FirstOrDefault()?.Waluta == "PLN";


                //3. Zapisy WN/MA matching the currency. If there is more than 3 zapisy get max 3 (creating register on fly)
                if (zapisyPoz0.Count >= 3)
                {
                    // Entries are ranked by absolute amount, and the largest, second and third are
                    // taken as gross, net and VAT with their signs kept. Amounts 123, -100 and -23
                    // give gross 123, net -100, VAT -23 and rate round(-23 / -100 * 100, 2) =
                    // 23.00.
                    var pozycje = zapisyPoz0
                        .Where(z => z.Strona == "WN" || z.Strona == "MA")
                        .OrderByDescending(z => Math.Abs(isEntryPln ? z.Kwota : z.KwotaWal))
                        .ToList();

                    // ElementAtOrDefault yields null when fewer than three WN/MA entries remain,
                    // so that total stays null and no rate is calculated.
                    brutto = isEntryPln ? pozycje.ElementAtOrDefault(0)?.Kwota : pozycje.ElementAtOrDefault(0)?.KwotaWal;
                    netto = isEntryPln ? pozycje.ElementAtOrDefault(1)?.Kwota : pozycje.ElementAtOrDefault(1)?.KwotaWal;
                    vat = isEntryPln ? pozycje.ElementAtOrDefault(2)?.Kwota : pozycje.ElementAtOrDefault(2)?.KwotaWal;


                    // VatRate obliczenie oparte na sumach
                    if (netto.HasValue && netto != 0 && vat.HasValue)
                    {
                        vatRate = Math.Round(vat.Value / netto.Value * 100, 2);
                    }
                }
                else
                {
                    // When fewer than 3 entries exist sum = document amount, vat = 0
                    var amount = isDocPln ? doc.Dokument.Kwota : doc.Dokument.KwotaWal;

                    // With fewer than three position-0 entries, net and gross both equal the
                    // document amount chosen by document currency, not entry currency, and VAT and
                    // rate are zero.
                    netto = amount;
                    brutto = amount;
                    vat = 0;
                    vatRate = 0;
                }
            }

            // IsCorrection is always a definite true or false here, while the four amounts can
            // still be null.
            return (
                TotalNetto: netto,
                TotalVat: vat,
                TotalBrutto: brutto,
                IsCorrection: isCorrection,
                VatRate: vatRate
            );

        }
    }
}
