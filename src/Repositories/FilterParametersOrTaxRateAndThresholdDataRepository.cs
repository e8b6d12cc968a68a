/*
 * Reads a numbering template type from a three-level tree of XTs rows, falling back to a fixed
 * default when nothing matches; each call uses its own short-lived context.
 */
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.DAL.Entities;
using PrilaDex.FK.Api.Interfaces.Repositories;
using System.Data.Entity;
using System.Linq;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class FilterParametersOrTaxRateAndThresholdDataRepository : IFilterParametersOrTaxRateAndThresholdDataRepository
    {
        public NumberingTemplateType ReadNumberingTemplateType(short yearId, string shortcut)
        {
            using (var db = new FkApiDbContext())
            {
                // Starts at root row 4500, then a child whose Kod is yearId as text (5 matches
                // "5"), then a grandchild whose Kod equals shortcut; the nullable cast lets
                // FirstOrDefault return null.
                return db.XTs.AsNoTracking().Where(a => a.Id == 4500)
                             .Join(db.XTs, a => a.Id, b => b.Super, (T1, T2) => new { T1, T2 })
                             .Where(joined => joined.T2.Kod == yearId.ToString())
                             .Join(db.XTs, joined => joined.T2.Id, T3 => T3.Super, (joined, T3) => new { joined.T1, joined.T2, T3 })
                             .Where(joined => joined.T3.Kod == shortcut)
                             .Select(joined => (NumberingTemplateType?)joined.T3.Zawartosc)
                             .FirstOrDefault() ?? GetDefaultNumberingTemplateType();
            }
        }

        private NumberingTemplateType GetDefaultNumberingTemplateType()
        {
            return (NumberingTemplateType)3;
        }
    }
}
