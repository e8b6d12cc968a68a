using PrilaDex.FK.Api.Interfaces.Models;
using PrilaDex.FK.Api.Interfaces.Repositories;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal
{
    public class BillingPlanAccountsRepository : IBillingPlanAccountsRepository
    {
        public bool CheckIfAccountExists(AccountIdentifier account, short yearId)
        {
            // A null account, a null number, or an empty or blank number never reaches the
            // database and reports that the account does not exist.
            if (string.IsNullOrWhiteSpace(account?.Number))
            {
                return false;
            }

            string number = account.Number;

            using (RmkDbContext context = new RmkDbContext())
            {
                //wyodrebnienie pattern ( 201-*-02-100 ) - analogicznie do Foundations tylko pomijamy | oraz do koncowki numeru dodajemy znak '-', dla
                //mozliwosci przeszukania calego num. syntetycznego konta, w przeciwnym wypadku dla "500-2-21" zwraclo by nam rowniez sprawdzenie "500-2-211-00"

                string syntAccount = "";
                string pattern = "";
                //dodaje na koncu -, w przypadku wpisania pelnego nr konta, by nie wpadlo w pattern ( dla konta 201-2-28-100-00 sprawdzane byly by konta 201-2-28-100-000 )
                var segments = number.Split('-');
                foreach (var a in segments)
                {
                    if (pattern == "")
                    {
                        // The first (synthetic) segment is taken literally. The trailing "-"
                        // together with the "-" added to FullAccountName keeps "500-2-21" from
                        // matching "500-2-211-00".
                        pattern = a + "-";
                        syntAccount = a ?? "";

                        continue;
                    }
                    // Each later segment matches either its own text or "0", and a "*" in it stands
                    // for any text: "201-*-02" becomes "201-(.*|0)-(02|0)-".
                    pattern += $"({Regex.Escape(a).Replace(@"\*", ".*")}|0)-";
                }

                // The database filter is only a substring test on the synthetic segment. The exact
                // segment-by-segment match runs in memory afterwards.
                List<RMK_BillingPlanAccount> dbAccount = context.BillingPlanAccountDbos
                   .AsNoTracking()
                   .Where(x => x.RokId == yearId && x.FullAccountName.Contains(syntAccount))
                   .ToList();

                if (dbAccount == null)
                {
                    return false;
                }

                // Only leaf accounts count: any row that another row names as ParrentAccountName
                // is dropped before the anchored pattern is tested.
                return dbAccount.Where(x=> !dbAccount.Any(y=> y.ParrentAccountName == x.FullAccountName))
                    .Where(x=> x.RokId == yearId && Regex.IsMatch(x.FullAccountName + "-" , "^" + pattern + "$")).Any();
            }
        }

        public IEnumerable<RMK_BillingPlanAccount> ReadAllForYearId(short yearId)
        {
            using (RmkDbContext context = new RmkDbContext())
            {
                return context.BillingPlanAccountDbos
                    .AsNoTracking()
                    .Where(x => x.RokId == yearId)
                    .ToList();
            }
        }

        public int ReadNumberOfRmkCreationAccountsForYear(short yearId)
        {
            using (RmkDbContext context = new RmkDbContext())
            {
                // This counts every row in fk.kontaRMK for the year, with no filter on CanCreate.
                return context.Database.SqlQuery<int>("SELECT COUNT(*) AS cnt FROM fk.kontaRMK" +
                                                      " WHERE rokId = @yearId", new SqlParameter("@yearId", yearId)).First();
            }
        }

        public void CopyCreationAccountsFromPreviousYear(short currentYearId, short previousYearId)
        {
            using (RmkDbContext context = new RmkDbContext())
            {
                // Both year ids are sent as TinyInt, so they must fit in 0 to 255.
                SqlParameter currentParameter = new SqlParameter("@currentYearId", System.Data.SqlDbType.TinyInt);
                currentParameter.Value = currentYearId;

                SqlParameter previousParameter = new SqlParameter("@previousYearId", System.Data.SqlDbType.TinyInt);
                previousParameter.Value = previousYearId;

                context.Database.ExecuteSqlCommand($"EXEC [FK].[RMK_CopyBillingPlanCreationAccountsFromPreviousYear] @currentYearId, @previousYearId",
                    currentParameter, previousParameter);
            }
        }

        public void Update(IEnumerable<RMK_BillingPlanAccount> accounts)
        {
            using (RmkDbContext context = new RmkDbContext())
            {
                // Ids missing from the database are skipped. When the same id appears more than
                // once in the input, the first entry's CanCreate is the one written.
                var ids = accounts.Select(x => x.Id);
                foreach (var item in context.BillingPlanAccountDbos.Where(x => ids.Contains(x.Id)))
                {
                    item.CanCreate = accounts.First(x => x.Id == item.Id).CanCreate;
                }

                context.SaveChanges();
            }
        }

        public bool CheckIfAccountExists(List<AccountIdentifier> accounts, short yearId)
        {
            // A single null entry, or one with a null or blank number as in the single overload,
            // makes the whole list fail. An empty list returns true.
            if (accounts.Any(x => string.IsNullOrWhiteSpace(x?.Number)))
            {
                return false;
            }

            using (RmkDbContext context = new RmkDbContext())
            {
                List<RMK_BillingPlanAccount> dbAccount = context.BillingPlanAccountDbos
                   .AsNoTracking()
                   .Where(x => x.RokId == yearId)
                   .ToList();

                if (dbAccount == null)
                {
                    return false;
                }

                // Every account in the list must match at least one row for the year. The first
                // one that matches nothing ends the check with false.
                foreach (var account in accounts)
                {
                    string number = account.Number;
                    //wyodrebnienie pattern ( 201-*-02-100 ) - analogicznie do Foundations tylko pomijamy | oraz do koncowki numeru dodajemy znak '-', dla
                    //mozliwosci przeszukania calego num. syntetycznego konta, w przeciwnym wypadku dla "500-2-21" zwraclo by nam rowniez sprawdzenie "500-2-211-00"
                    
                    string pattern = "";
                    //dodaje na koncu -, w przypadku wpisania pelnego nr konta, by nie wpadlo w pattern ( dla konta 201-2-28-100-00 sprawdzane byly by konta 201-2-28-100-000 )
                    var segments = number.Split('-');
                    foreach (var a in segments)
                    {
                        if (pattern == "")
                        {
                            pattern = a + "-";
                            continue;
                        }
                        pattern += $"({Regex.Escape(a).Replace(@"\*", ".*")}|0)-";
                    }
                    
                    // Anchored as in the single-account overload, so the pattern must cover the
                    // whole account name plus the trailing "-".
                    if (!dbAccount.Any(x => x.RokId == yearId && Regex.IsMatch(x.FullAccountName + "-", "^" + pattern + "$")))
                        return false;
                }

                return true;

            }
        }
    }
}
