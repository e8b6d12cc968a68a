/*
 * Holds the six numeric account segments (Synt and Lvl1 to Lvl5), each paired with its display
 * name string.
 */
namespace PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO
{
    public class BillingPlanTreeDocBase
    {
        public int Synt { get; set; }

        public int Lvl1 { get; set; }

        public int Lvl2 { get; set; }

        public int Lvl3 { get; set; }

        public int Lvl4 { get; set; }

        public int Lvl5 { get; set; }

        public string SyntName { get; set; }

        public string NameLvl1 { get; set; }

        public string NameLvl2 { get; set; }

        public string NameLvl3 { get; set; }

        public string NameLvl4 { get; set; }

        public string NameLvl5 { get; set; }
    }
}
