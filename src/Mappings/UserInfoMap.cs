/*
 * Maps UserInfo onto table STUsers in schema SSCommon, keyed by Id. No column names are set, so
 * each listed property maps to a column of its own name.
 */
using PrilaDex.FK.Api.DAL.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    public class UserInfoMap : EntityTypeConfiguration<UserInfo>
    {
        public UserInfoMap()
        {
            ToTable("STUsers", "SSCommon");
            HasKey(u => u.Id);
            Property(u => u.LoginName);
            Property(u => u.Disabled);
            Property(u => u.UserType);
            Property(u => u.Hidden);
        }
    }
}
