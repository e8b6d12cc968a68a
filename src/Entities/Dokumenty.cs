/*
 * Row with many scalar columns for numbering, dates, amounts, status values and Guid links, plus
 * two virtual child collections, RejestryVat and Zapisy. Its amounts are double, unlike the
 * decimal amounts of AccountingDocumentEntity, so moving values between the two needs a
 * conversion. Nullable members can be absent. Non-nullable ones read 0 or DateTime.MinValue until
 * set, since no constructor fills them.
 */
using PrilaDex.FK.Api.BusinessLayer.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Data.Entity.Spatial;

namespace PrilaDex.FK.Api.DAL.Entities
{
    public class Dokumenty
    {
        public Int16 RokId { get; set; }
        public byte Zrodlo { get; set; }
        /// <summary>
        /// Id together with RokId and Zrodlo identifies the row in practice. DocumentsMap keys
        /// the table on Id and RokId.
        /// </summary>
        public Int32 Id { get; set; }
        public string Skrot { get; set; }
        public Int32? Tabela { get; set; }
        public string Waluta { get; set; }
        public Int16 OkresDK { get; set; }
        /// <summary>
        /// Kontrahent, KontrahentStalyId and KontrahentJednId are all optional; nothing here keeps
        /// them consistent or requires one of them.
        /// </summary>
        public Int32? Kontrahent { get; set; }
        public Int32? KontrahentStalyId { get; set; }
        public Int32? KontrahentJednId { get; set; }
        public string Nazwa { get; set; }
        public Int32 Numer { get; set; }
        public Int16 Wzorzec { get; set; }
        public Int32? IdLog { get; set; }
        public Int32 Errors { get; set; }
        public string Tresc { get; set; }
        /// <summary>
        /// Datawpr is the only non-nullable DateTime here, so an instance where it is never set
        /// reads DateTime.MinValue, not null.
        /// </summary>
        public DateTime Datawpr { get; set; }
        public DateTime? Datadok { get; set; }
        public DateTime? Dataokr { get; set; }
        public DateTime? DataOper { get; set; }
        public DateTime? Datawpl { get; set; }
        public Int32 IdRozrach { get; set; }
        /// <summary>
        /// Doubles: 0.1 + 0.2 gives 0.30000000000000004, so exact equality between sums of these
        /// can fail.
        /// </summary>
        public Double Kwota { get; set; }
        public Double Wkwota { get; set; }
        public Double KwotaZRow { get; set; }
        public byte Typkursu { get; set; }
        public string NazwaKor { get; set; }
        public DateTime? DataKor { get; set; }
        public string Sygnatura { get; set; }
        public string Nip { get; set; }
        public Int16 Automat { get; set; }
        public Int16 Flag { get; set; }
        public Int32 NumerDK { get; set; }
        public Double SaldoPoczRK { get; set; }
        public Double SaldoZapRK { get; set; }
        public Int16 PrzeksKR { get; set; }
        public Double KwotaPozaRej { get; set; }
        /// <summary>
        /// Kurs and KursEuro are non-nullable, so an unset rate reads 0 and cannot be told from a
        /// stored 0.
        /// </summary>
        public Double Kurs { get; set; }
        public Double KursEuro { get; set; }
        public Int32? NumerKsiegowania { get; set; }
        public Int32? KontrahentTT { get; set; }
        public Guid? UniqueZrodloNotKsiegi { get; set; }
        public Guid? UniqueZrodloWzorce { get; set; }
        public Guid? UniqueKontrahent { get; set; }
        public Int16? Spid { get; set; }
        public Int32 Flagi { get; set; }
        public Double? KwotaDZPB { get; set; }
        public string Znacznik { get; set; }
        public Int32 TemplateId { get; set; }
        public Guid Uid { get; set; }
        public Int16? Okres { get; set; }
        public Int16 EStatus { get; set; }
        public Int16 SDstatus { get; set; }
        public Int32? Danekh { get; set; }
        public Int16 RodzajDK { get; set; }
        /// <summary>
        /// Nullable Int16: both null and 0 are possible, so a test for no flags set has to handle
        /// both.
        /// </summary>
        public Int16? MppFlags { get; set; }
        public string AtrJpkV7 { get; set; }
        public DateTime? Dataodprawy { get; set; }
        public Int16 StatusKsef { get; set; }
        public Guid? GuidEarch { get; set; }
        public string NumerKsef { get; set; }
        public DateTime? TerminPlatnosci { get; set; }
        public DateTime? DataZaplaty { get; set; }
        public string Pochodzenie { get; set; }
        public string ZrodloOpis { get; set; }
        public string BuforOpis { get; set; }
        public DateTime? DataWystawieniaKsef { get; set; }
        public string NumerKsefKor { get; set; }
        public string NrReferencyjny { get; set; }
        public Guid? ExternalGuid { get; set; }
		public int? KontrahentSprzedawcaLubNabywca { get; set; }
		public int? DanekhSprzedawcaLubNabywca { get; set; }
		/// <summary>
		/// Virtual and settable but never created here, so both collections are null on a new
		/// instance until assigned or loaded; virtual lets a derived proxy type override them.
		/// </summary>
		public virtual ICollection<RejestryVat> RejestryVat { get; set; }
        public virtual ICollection<Zapisy> Zapisy { get; set; }
    }
}
