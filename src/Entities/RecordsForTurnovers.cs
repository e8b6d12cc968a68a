/*
 * Entry row with a Guid UniqueKey, the inherited DbAccount fields, a Strona, a DataOkr date,
 * decimal Kwota and WKwota with Waluta, and a back reference to its AccountsEntity.
 */
using System;

namespace PrilaDex.FK.Api.DAL.Entities
{
    public class RecordsForTurnovers : DbAccount
    {
        public Guid UniqueKey { get; set; }
        public short Strona { get; set; }
        public DateTime DataOkr { get; set; }
        public decimal Kwota { get; set; }
        public decimal WKwota { get; set; }
        public string Waluta { get; set; }
        public short PrzeksKR { get; set; }
        public byte Zrodlo { get; set; }
        public AccountsEntity Account { get; set; }
    }
   
}
