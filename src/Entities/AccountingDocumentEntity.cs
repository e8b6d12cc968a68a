/*
 * Describes, through XmlSerializer attributes, an XML document whose root element holds one
 * KONTRAHENT and one DOKUMENT element. DOKUMENT carries header values plus repeated ZAPIS and
 * REJESTR children, which become items of the Zapis and RejestrVat lists. The classes only hold
 * data, so any check on the values falls to the code that reads or writes them. Element names are
 * matched case-sensitively, as XML requires, so each attribute string must match the input
 * exactly.
 */
using Lorvomex.Business.Cloud.Interfaces.DTO;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PrilaDex.FK.Api.DAL.Entities
{
    /// <summary>
    /// Deserializing a document whose root element is not named root throws
    /// InvalidOperationException instead of returning an empty entity.
    /// </summary>
    [XmlRoot("root")]
    public class AccountingDocumentEntity
    {
        /// <summary>
        /// Kontrahent comes from the Lorvomex DTO namespace, so its XML shape is defined there.
        /// </summary>
        [XmlElement("KONTRAHENT")]
        public Kontrahent Kontrahent { get; set; }

        [XmlElement("DOKUMENT")]
        public Dokument Dokument { get; set; }
    }

    /// <summary>
    /// Each member is a child element of DOKUMENT. An element absent from the input leaves its
    /// property at the default: null for strings, 0 for numbers and DateTime.MinValue for dates, so
    /// a missing date cannot be told from that value.
    /// </summary>
    public class Dokument
    {
        [XmlElement("guid")] 
        public string Guid { get; set; }
        
        [XmlElement("nrReferencyjny")]
        public string NrReferencyjny { get; set; }
        
        [XmlElement("symbol_FK")]
        public string SymbolFK { get; set; }

        [XmlElement("FK_nazwa")]
        public string FkNazwa { get; set; }

        [XmlElement("opis_FK")]
        public string OpisFK { get; set; }
        
        [XmlElement("status")]
        public string Status { get; set; }

        /// <summary>
        /// Decimal text is read in invariant XML form, so 1234.50 parses while 1 234,50 makes
        /// deserialization throw.
        /// </summary>
        [XmlElement("kwota")]
        public decimal Kwota { get; set; }

        [XmlElement("wkwota")]
        public decimal KwotaWal { get; set; }

        [XmlElement("waluta")]
        public string Waluta { get; set; }

        [XmlElement("dozaplaty")]
        public decimal DoZaplaty { get; set; }
        
        [XmlElement("dataZakupu")]
        public DateTime DataZakupu { get; set; }

        [XmlElement("dataWystawieniaObca")]
        public DateTime DataWystawieniaObca { get; set; }

        [XmlElement("data")]
        public DateTime Data { get; set; }

        /// <summary>
        /// The element name starts with a capital D, unlike data above, so an element written as
        /// datawpl would be skipped as unknown.
        /// </summary>
        [XmlElement("Datawpl")]
        public DateTime DataWpl { get; set; }

        [XmlElement("terminPlatnosci")]
        public DateTime TerminPlatnosci { get; set; }
        [XmlElement("NazwaKor")]
        public string NazwaKor { get; set; }

        /// <summary>
        /// An empty or non-numeric jpk element makes deserialization throw, since Int32 has no
        /// empty value.
        /// </summary>
        [XmlElement("jpk")]
        public Int32 Jpk { get; set; }
        
        [XmlElement("KsefNumber")]
        public string KsefNumber { get; set; }
        
        [XmlElement("KSeFDate")]
        public string KsefDate { get; set; }
        
        /// <summary>
        /// There is no wrapping element: each ZAPIS directly under DOKUMENT becomes one Zapis, kept
        /// in document order, and REJESTR below works the same way.
        /// </summary>
        [XmlElement("ZAPIS")]
        public List<Zapis> Zapisy { get; set; }

        [XmlElement("REJESTR")]
        public List<RejestrVat> Rejestry { get; set; }
    }

    public class Zapis
    {
        [XmlElement("strona")]
        public string Strona { get; set; }

        [XmlElement("Pozycja")]
        public int Pozycja { get; set; }

        [XmlElement("ZapisRownolegly")]
        public int ZapisRownolegly { get; set; }

        [XmlElement("opis")]
        public string Opis { get; set; }
        
        [XmlElement("kwota")]
        public decimal Kwota { get; set; }

        [XmlElement("wkwota")]
        public decimal KwotaWal { get; set; }

        [XmlElement("waluta")]
        public string Waluta { get; set; }

        [XmlElement("konto")]
        public string Konto { get; set; }
    }

    /// <summary>
    /// Brutto is read as given; nothing here computes it from Netto and Vat or checks that they add
    /// up.
    /// </summary>
    public class RejestrVat
    {
        
        [XmlElement("netto")]
        public decimal Netto { get; set; }

        [XmlElement("vat")]
        public decimal Vat { get; set; }
        
        [XmlElement("Stawka")]
        public decimal StawkaVat { get; set; }

        [XmlElement("brutto")]
        public decimal Brutto { get; set; }

        [XmlElement("nettoWaluta")]
        public decimal NettoWaluta { get; set; }

        [XmlElement("vatWaluta")]
        public decimal VatWaluta { get; set; }

        [XmlElement("bruttoWaluta")]
        public decimal BruttoWaluta { get; set; }
    }

}
