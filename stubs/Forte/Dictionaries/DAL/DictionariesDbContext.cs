// Stand-in for the maker's dictionaries module (PrilaDex.Forte.Dictionaries.DAL): the EF6 context
// of the dictionary elements in the company database (SSCommon.STElements, with the element kind
// and position columns named as the DAL's own SQL names them elsewhere).
using System.Data.Entity;
using PrilaDex.Common.SQL.DAL;
using PrilaDex.Forte.Dictionaries.Interfaces.Dto;

namespace PrilaDex.Forte.Dictionaries.DAL
{
    public class DictionariesDbContext : BaseDbContext
    {
        static DictionariesDbContext()
        {
            System.Data.Entity.Database.SetInitializer<DictionariesDbContext>(null);
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            var element = modelBuilder.Entity<CmnDictionaryElement>().ToTable("STElements", "SSCommon");
            element.HasKey(e => new { e.DictionaryId, e.Order });
            element.Property(e => e.DictionaryId).HasColumnName("ElementKindId");
            element.Property(e => e.Order).HasColumnName("Position");
        }
    }
}
