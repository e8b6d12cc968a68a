/*
 * Tests the mapping service that turns a source XML document into an AccountingDocumentPreviewDto
 * element. Document builds the source: an optional contractor element, then one DOKUMENT element
 * with fixed header fields and the given amount, currency and trailing fragments. Generate runs
 * the service with the fake login, definitions and dates and returns the root of the result, or
 * null. S and D read values from that result by slash-separated element paths, and Row flattens
 * one entry into a pipe-joined line for comparison.
 */
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using PrilaDex.FK.Api.DAL.Services.Cloud;
using Xunit;

namespace PrilaDex.FK.Api.DAL.Tests.Integration
{
    public class AccountingCloudDocumentXmlMappingServiceTests
    {
        private const string Contractor = "<KONTRAHENT><Id>7</Id><Nazwa>ACME</Nazwa><Nip>5250000000</Nip><Ulica>Polna</Ulica><Dom>1</Dom>"
            + "<Lokal>2</Lokal><KodPocztowy>00-001</KodPocztowy><Miejscowosc>Warszawa</Miejscowosc><Kraj><Nazwa>Polska</Nazwa></Kraj></KONTRAHENT>";

        /// <summary>
        /// The first test expects Value, ValueVat and ValueGross to be the sums of these two
        /// registers: 100+900=1000, 23+207=230 and 123+1107=1230.
        /// </summary>
        private const string Registers = "<REJESTR><netto>100</netto><vat>23</vat><brutto>123</brutto><nettoWaluta>1</nettoWaluta><Stawka>23</Stawka></REJESTR>"
            + "<REJESTR><netto>900</netto><vat>207</vat><brutto>1107</brutto><nettoWaluta>2</nettoWaluta><Stawka>23</Stawka></REJESTR>";

        /// <summary>Three entries at position 0 (gross, net, VAT), a parallel pair and a row with a euro debit.</summary>
        private const string Records = "<ZAPIS><strona>WN</strona><Pozycja>0</Pozycja><opis>Towar</opis><kwota>1000</kwota><konto>301</konto></ZAPIS>"
            + "<ZAPIS><strona>MA</strona><Pozycja>0</Pozycja><opis>Dostawca</opis><kwota>-1230</kwota><waluta>PLN</waluta><konto>202-7</konto></ZAPIS>"
            + "<ZAPIS><strona>WN</strona><Pozycja>0</Pozycja><kwota>230</kwota><konto>221</konto></ZAPIS>"
            + "<ZAPIS><strona>WN</strona><Pozycja>1</Pozycja><ZapisRownolegly>1</ZapisRownolegly><kwota>1000</kwota><konto>500</konto></ZAPIS>"
            + "<ZAPIS><strona>MA</strona><Pozycja>1</Pozycja><ZapisRownolegly>1</ZapisRownolegly><opis>Koszty</opis><kwota>1000</kwota><konto>490</konto></ZAPIS>"
            + "<ZAPIS><strona>WN</strona><Pozycja>2</Pozycja><kwota>430</kwota><wkwota>100</wkwota><waluta>EUR</waluta><konto>131-EUR</konto></ZAPIS>"
            + "<ZAPIS><strona>MA</strona><Pozycja>2</Pozycja><kwota>430</kwota><konto>750</konto></ZAPIS>";

        /// <summary>
        /// The currency fragment goes straight after the amounts, and rest goes at the end of
        /// DOKUMENT. Passing "" for the currency leaves no waluta element at all.
        /// </summary>
        private static XElement Document(string contractor, string symbol, string currency, string amounts, string rest)
        {
            return XElement.Parse("<root>" + contractor + "<DOKUMENT><guid>0b7a8c44-7f0e-4c39-9a0e-2f1f3c7b9d11</guid>"
                + "<nrReferencyjny>FZ 1/2024</nrReferencyjny><symbol_FK>" + symbol + "</symbol_FK><FK_nazwa>FZ/1</FK_nazwa><opis_FK>Zakup</opis_FK>"
                + "<status>Zaksięgowany</status>" + amounts + currency + "<dataWystawieniaObca>2024-03-01T00:00:00</dataWystawieniaObca>"
                + "<data>2024-03-02T00:00:00</data><Datawpl>2024-03-04T00:00:00</Datawpl><terminPlatnosci>2024-03-31T00:00:00</terminPlatnosci>"
                + "<jpk>1</jpk><KsefNumber>5250000000-20240301-ABC</KsefNumber><KSeFDate>2024-03-01</KSeFDate>" + rest + "</DOKUMENT></root>");
        }

        /// <summary>
        /// Builds a fresh service on each call. A test passes its own definitions only when it
        /// wants to inspect YearsRead. Result blocks on the async call, and ?.Root gives null when
        /// the service returns no document.
        /// </summary>
        private static XElement Generate(XElement document, FakeDefinitions definitions = null)
        {
            var service = new AccountingCloudDocumentXmlMappingService(new FakeLogin { Login = "anna" }, definitions ?? new FakeDefinitions(), new FakeDates());
            return service.GenerateStructuredXmlAsync(document).Result?.Root;
        }

        /// <summary>
        /// Walks one child element per path segment, for example "ContractorData/Address/Street". A
        /// missing step makes every later step null, so the value is null rather than an exception.
        /// </summary>
        private static string S(XElement e, string path)
        {
            return path.Split('/').Aggregate(e, (x, name) => x?.Element(name))?.Value;
        }

        /// <summary>
        /// Throws when the element is missing, because S then returns null. The invariant culture
        /// makes "1230" parse the same on any machine.
        /// </summary>
        private static decimal D(XElement e, string path)
        {
            return decimal.Parse(S(e, path), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A missing element joins as an empty string. The euro row therefore has an empty field
        /// between its flag and its debit account.
        /// </summary>
        private static string Row(XElement entry)
        {
            return string.Join("|", new[] { "Position", "IsParallel", "Description", "DebitAccount", "DebitAmount", "DebitCurrency", "CreditAccount", "CreditAmount", "CreditCurrency" }
                .Select(n => S(entry, n)));
        }

        [Fact]
        public void DocumentWithRecordsRegistersAndContractor_GivesTheFullPreview()
        {
            var definitions = new FakeDefinitions();
            var preview = Generate(Document(Contractor, "FZ", "<waluta>PLN</waluta>", "<kwota>1230</kwota><dozaplaty>230</dozaplaty>",
                "<NazwaKor>FZ 1/2023</NazwaKor>" + Records + Registers), definitions);

            Assert.Equal("AccountingDocumentPreviewDto", preview.Name.LocalName);
            // The definitions are read once, for year id 5 from FakeDates. The FZ definition then
            // supplies the type's full name.
            Assert.Equal(new short[] { 5 }, definitions.YearsRead);
            // IssuerLogin is the Login of the FakeLogin passed in by Generate.
            Assert.Equal("Zaksięgowany|FZ|Faktura zakupu|FZ 1/2024|5250000000-20240301-ABC|2024-03-01|Zakup|FZ/1|anna",
                string.Join("|", new[] { "DocumentStatusDescription", "DocumentTypeShortcut", "DocumentTypeFullName", "DocumentNumber", "NumberKsef",
                    "DataWystawieniaKsef", "Description", "Name", "IssuerLogin" }.Select(n => S(preview, n))));
            // IsCorrection is expected to be true here because NazwaKor is present; the next test,
            // without NazwaKor, expects false.
            Assert.Equal("2024-03-02T00:00:00|2024-03-04T00:00:00|2024-03-01T00:00:00|2024-03-31T00:00:00|0b7a8c44-7f0e-4c39-9a0e-2f1f3c7b9d11|1|true|PLN",
                string.Join("|", new[] { "OperationDate", "ReceivedDate", "IssueDate", "PaymentDeadline", "Guid", "Jpk", "IsCorrection", "Currency" }.Select(n => S(preview, n))));
            Assert.Equal("7|ACME|5250000000|Polna|1|2|00-001|Warszawa|Polska", string.Join("|", new[] { "ContractorId", "ContractorData/Name", "ContractorData/Nip",
                "ContractorData/Address/Street", "ContractorData/Address/HouseNo", "ContractorData/Address/ApartmentNo", "ContractorData/Address/PostalCode",
                "ContractorData/Address/Place", "ContractorData/Address/Country" }.Select(n => S(preview, n))));
            // Paid is expected to be 1000, which is kwota 1230 less dozaplaty 230. ToPay is the
            // dozaplaty value itself.
            Assert.Equal(new[] { 230m, 1000m, 1000m, 230m, 1230m, 23m },
                new[] { "ToPay", "Paid", "Value", "ValueVat", "ValueGross", "VatRate" }.Select(n => D(preview, n)));

            // One row per position and parallel flag, first WN against first MA; a euro side shows its
            // euro amount, and the PLN side of that row takes the euro code.
            Assert.Equal(new[]
            {
                "0|false|Towar|301|1000|PLN|202-7|-1230|PLN",
                "1|true|Koszty|500|1000|PLN|490|1000|PLN",
                "2|false||131-EUR|100|EUR|750|430|EUR"
            }, preview.Element("InvoiceEntries").Elements("InvoiceEntry").Select(Row));
            // Registers are expected one for one, in source order, with their numbers copied
            // unchanged.
            Assert.Equal(new[] { "100|23|123|1|23", "900|207|1107|2|23" }, preview.Element("InvoiceRegisters").Elements("InvoiceRegistry")
                .Select(r => string.Join("|", new[] { "NetAmount", "VatAmount", "GrossAmount", "CurrencyNetAmount", "VatRate" }.Select(n => S(r, n)))));
        }

        [Fact]
        public void WithoutRegisters_TheThreeLargestEntriesOfPositionZeroByAbsoluteValueAreGrossNetAndVat()
        {
            // Records are passed but Registers are not, and there is no waluta element.
            var preview = Generate(Document(Contractor, "FZ", "", "<kwota>1230</kwota>", Records));

            // By absolute value, |-1230| > 1000 > 230. So gross keeps its negative sign, net is
            // 1000 and VAT is 230. The rate, 23, equals 230 / 1000 × 100.
            Assert.Equal(new[] { 1000m, 230m, -1230m, 23m }, new[] { "Value", "ValueVat", "ValueGross", "VatRate" }.Select(n => D(preview, n)));
            Assert.Equal("PLN|false", S(preview, "Currency") + "|" + S(preview, "IsCorrection"));
        }

        [Fact]
        public void ForeignDocumentWithoutContractorRecordsOrDefinition_TakesTheDocumentAmountInItsCurrency()
        {
            // KP is not among the fake's definitions, and the source has no contractor and a
            // single euro record.
            var preview = Generate(Document("", "KP", "<waluta>EUR</waluta>", "<kwota>430</kwota><wkwota>100</wkwota>",
                "<ZAPIS><strona>WN</strona><Pozycja>0</Pozycja><kwota>430</kwota><wkwota>100</wkwota><waluta>EUR</waluta></ZAPIS>"));

            // With no matching definition, the full name is expected to be the shortcut itself.
            Assert.Equal("KP|EUR|||", string.Join("|", new[] { "DocumentTypeFullName", "Currency", "ContractorData/Name", "ContractorData/Nip", "ContractorData/Address/Country" }
                .Select(n => S(preview, n))));
            Assert.Null(S(preview, "ContractorData/Address/Street"));
            // Both elements are expected to carry an xsi nil attribute set to true, even though
            // the source has a payment deadline.
            Assert.Equal("true|true", preview.Element("ContractorId").Attributes().Single(a => a.Name.LocalName == "nil").Value
                + "|" + preview.Element("PaymentDeadline").Attributes().Single(a => a.Name.LocalName == "nil").Value);
            // The amounts are expected to come from wkwota (100), not from the PLN kwota (430),
            // with zero VAT and a zero rate.
            Assert.Equal(new[] { 100m, 100m, 0m, 100m, 0m }, new[] { "Paid", "Value", "ValueVat", "ValueGross", "VatRate" }.Select(n => D(preview, n)));
            Assert.Single(preview.Element("InvoiceEntries").Elements());

            // With no records and no registers, both lists are expected empty, and Value and
            // ValueGross fall back to the document's kwota of 50.
            var empty = Generate(Document(Contractor, "FZ", "", "<kwota>50</kwota>", ""));
            Assert.Empty(empty.Element("InvoiceEntries").Elements());
            Assert.Empty(empty.Element("InvoiceRegisters").Elements());
            Assert.Equal(new[] { 50m, 0m, 50m }, new[] { "Value", "ValueVat", "ValueGross" }.Select(n => D(empty, n)));
        }

        [Fact]
        public void ElementWithoutADocumentOrOfAnotherShape_GivesNoPreview()
        {
            // The first source has no DOKUMENT child, and the second has DOKUMENT as the root
            // element itself; both are expected to give no preview.
            Assert.Null(Generate(XElement.Parse("<root>" + Contractor + "</root>")));
            Assert.Null(Generate(XElement.Parse("<DOKUMENT><guid>x</guid></DOKUMENT>")));
        }
    }
}
