/*
 * Loads four marker lists from the same [FK].[AMXTFK] table by raw SQL, each selected by a
 * different [super] value. Every query maps [subtyp] to Id, [kod] to Name and bit 128 of [flag] to
 * Active, and each call opens and disposes its own context.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.Repositories;

namespace PrilaDex.FK.Api.DAL.Repositories
{
  public class MarkerRepository : IMarkerRepository
  {
    public List<Marker> ReadAllContractorMarkers()
    {
      using (var context = new FkApiDbContext())
      {
        // Unlike the other three queries, a null [subtyp] becomes Id 0 and there is no subtyp > 0
        // filter, so rows with zero or null subtype are returned too.
        return context.Database.SqlQuery<Marker>("SELECT ISNULL(CONVERT(INT, [subtyp]),0) as 'Id', [kod] as 'Name', CONVERT(BIT, IIF(([flag] & 128) = 0, 0, 1)) as 'Active' FROM [FK].[AMXTFK] WHERE[super] = 110").ToList();
      }
    }

    public List<Marker> ReadAllRegisterMarkers()
    {
      using (var context = new FkApiDbContext())
      {
        // Flag 130 gives 130 & 128 = 128, so Active is true; flag 5 gives 0, so Active is false.
        return context.Database.SqlQuery<Marker>("SELECT CONVERT(INT, [subtyp]) as 'Id', [kod] as 'Name', CONVERT(BIT, IIF(([flag] & 128) = 0, 0, 1)) as 'Active' FROM [FK].[AMXTFK] WHERE[super] = 101 AND [subtyp] > 0").ToList();
      }
    }

    public List<Marker> ReadAllSettlementMarkers()
    {
      using (var context = new FkApiDbContext())
      {
        return context.Database.SqlQuery<Marker>("SELECT CONVERT(INT, [subtyp]) as 'Id', [kod] as 'Name', CONVERT(BIT, IIF(([flag] & 128) = 0, 0, 1)) as 'Active' FROM [FK].[AMXTFK] WHERE[super] = 200 AND [subtyp] > 0").ToList();
      }
    }

    public List<Marker> ReadAllDocumentMarkers()
    {
      using (var context = new FkApiDbContext())
      {
        return context.Database.SqlQuery<Marker>("SELECT CONVERT(INT, [subtyp]) as 'Id', [kod] as 'Name', CONVERT(BIT, IIF(([flag] & 128) = 0, 0, 1)) as 'Active' FROM [FK].[AMXTFK] WHERE[super] = 100 AND [subtyp] > 0").ToList();
      }
    }
  }
}
