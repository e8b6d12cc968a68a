using System.Data.Entity.ModelConfiguration;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    /// <summary>
    /// Klasa mapująca schemat RMK_BillingPlanAccount bazy danych na klasę modelu RMK_BillingPlanAccount
    /// </summary>
    public class RMK_BillingPlanAccountMap : EntityTypeConfiguration<RMK_BillingPlanAccount>
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public RMK_BillingPlanAccountMap()
        {
            //Table name
            ToTable("RMK_BillingPlanAccounts", "FK");

            // Primary Key
            HasKey(c => c.Id);

            // These two properties are not stored. Their values must be filled in by code after
            // loading, and changes to them are never saved.
            Ignore(c => c.ParrentAccountName);
            Ignore(c => c.Account);

            // All writes go through stored procedures in schema FK. Their parameters must match
            // the mapped properties, so adding a stored property needs a matching procedure
            // change.
            MapToStoredProcedures(c =>
            {
                c.Insert(p => p.HasName("RMK_BillingPlanAccounts_Insert", "FK"));
                c.Update(p => p.HasName("RMK_BillingPlanAccounts_Update", "FK"));
                c.Delete(p => p.HasName("RMK_BillingPlanAccounts_Delete", "FK"));
            });
        }
    }
}
