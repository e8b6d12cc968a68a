/*
 * Sets up Code First migrations for the accountancy context with automatic migrations off, so
 * schema changes need explicit migration classes; the Seed override adds no data.
 */
using PrilaDex.FK.Api.Dal;
using System.Data.Entity.Migrations;

namespace PrilaDex.FK.Api.DAL.Migrations
{
    public sealed class Configuration : DbMigrationsConfiguration<AccountancyDbContext>
    {
        public Configuration()
        {
            AutomaticMigrationsEnabled = false;
        }

        protected override void Seed(AccountancyDbContext context)
        {
        }
    }
}
