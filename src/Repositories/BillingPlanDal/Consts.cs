using System.Text.RegularExpressions;

namespace PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal
{
    public static class Consts
    {
        public static bool Is4xxAccountNumber( string number )
        {
            // The pattern is anchored, so only a 4 followed by two digits matches: "401" passes,
            // "1402" and "4010" don't, and a null number throws.
            var regex = "^4\\d{2}$";
            return Regex.IsMatch( number, regex );
        }

        public static int DueSide = 0; // win
        public static int HaveSide = 1;// ma
        public static int ParallelOnDemandRecordId = 33;
        public static int ParallelAutomaticRecordId = 1;
        public static int ParallelAutomaticCreationRecordId = 6;
    }
}
