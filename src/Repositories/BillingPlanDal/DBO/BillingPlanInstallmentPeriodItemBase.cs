/*
 * Describes one installment period item of a billing plan, joining plan data with two parallel
 * groups of fields. The zapisTworz and zapisRozlicz groups each end in six int account segments
 * (Synt plus Poz1 to Poz5). The dokTworz group's fields are non-nullable, while the dokRozlicz
 * group's document fields are nullable.
 */
using System;

namespace PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO
{
    public class BillingPlanInstallmentPeriodItemBase
    {
        public int id { get; set; }

        public Guid BillingPlanId { get; set; }

        public DateTime BillingPlanDate { get; set; }

        public double BillingPlanCost { get; set; }

        public string BillingPlanDescription { get; set; }

        /// <summary>
        /// dokTworzId, dokTworzRokId, zapisTworzIdDlaRozliczen and dokTworzBufor are value types
        /// without null, so every row needs them.
        /// </summary>
        public int dokTworzId { get; set; }

        public short dokTworzRokId { get; set; }

        public int zapisTworzIdDlaRozliczen { get; set; }

        public byte dokTworzBufor { get; set; }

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
        /// These four are nullable while the zapisRozlicz segment fields below are not, so a row
        /// may leave them empty yet still needs six segment values.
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
