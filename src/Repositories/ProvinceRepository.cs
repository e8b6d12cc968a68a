/*
 * Lists provinces by reading active rows of one element kind from a shared element table, mapped
 * by column alias onto Province.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.Repositories.Contractors;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class ProvinceRepository : IProvinceRepository
    {
        public List<Province> ReadAll()
        {
            using (var context = new FkApiDbContext())
            {
                // Kind 36 and Active = 1 filter the rows, and Position DESC sets the order callers
                // receive.
                string sql = @"SELECT [ElementId] as Id ,[Title] as Name ,[Shortcut] as Shortcut FROM [SSCommon].[STElements] where ElementKindId = 36 and Active = 1 Order by Position DESC";
                return context.Database.SqlQuery<Province>(sql).ToList();
            }
        }
    }
}
