/*
 * Base shape for an installment item used in billing. It keeps the zapisTworz and zapisRozlicz
 * account segments, the nullable dokRozlicz fields and the item's date, amount and text. Unlike
 * the other item base, it has no numeric dokTworz id fields. The two subclasses add either the
 * plan fields or those id fields.
 */
using System;

namespace PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO
{
    public class BillingPlanInstallmentPeriodItemForBillingBase
    {
        /// <summary>
        /// dokTworz is a string here, with its amount in kwotaTworz apart from the item's own
        /// kwota.
        /// </summary>
        public string dokTworz { get; set; }

        public double kwotaTworz { get; set; }

        public int id { get; set; }

        public short strona { get; set; }

        public int zapisTworzSynt { get; set; }

        public int zapisTworzPoz1 { get; set; }

        public int zapisTworzPoz2 { get; set; }

        public int zapisTworzPoz3 { get; set; }

        public int zapisTworzPoz4 { get; set; }

        public int zapisTworzPoz5 { get; set; }

        public DateTime data { get; set; }

        public double kwota { get; set; }

        public string tresc { get; set; }

        /// <summary>
        /// Nullable, like the matching fields in the other item base; the six zapisRozlicz segments
        /// that follow are not.
        /// </summary>
        public int? dokRozliczId { get; set; }

        public short? dokRozliczRokId { get; set; }

        public int? zapisRozliczIdDlaRozliczen { get; set; }

        public byte? dokRozliczBufor { get; set; }

        public int zapisRozliczSynt { get; set; }

        public int zapisRozliczPoz1 { get; set; }

        public int zapisRozliczPoz2 { get; set; }

        public int zapisRozliczPoz3 { get; set; }

        public int zapisRozliczPoz4 { get; set; }

        public int zapisRozliczPoz5 { get; set; }

        public bool korekta { get; set; }

        public byte stan { get; set; }

        public string uwagi { get; set; }
    }
}
