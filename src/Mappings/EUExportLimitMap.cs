/*
 * Maps EUExportLimit onto the EUExportLimitsView view in the FK schema and marks CountryId as
 * required.
 */
using PrilaDex.FK.Api.BusinessLayer.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    public class EUExportLimitMap : EntityTypeConfiguration<EUExportLimit>
    {
        public EUExportLimitMap()
        {
            ToTable("EUExportLimitsView", "FK");

            // Properties
            Property(x => x.CountryId).IsRequired();
        }
    }
}
