/*
 * Pairs a RegisterSettingKind Rodzaj with a DateTime Data and an Int32 Typ; none of them is
 * nullable.
 */
using PrilaDex.FK.Api.BusinessLayer.Enums;
using System;

namespace PrilaDex.FK.Api.DAL.Entities
{
    public class UstawieniaRozliczenVat
    {
        public RegisterSettingKind Rodzaj { get; set; }
        public DateTime Data { get; set; }
        public Int32 Typ { get; set; }
    }
}
