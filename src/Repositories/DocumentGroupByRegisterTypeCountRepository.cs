/*
 * Counts documents per shortcut, pattern, register type and reporting date within a date range. It
 * joins document definitions to documents on shortcut and year. The grouping and counting are
 * built as one LINQ query against the context, and the resulting rows are sorted by reporting
 * date.
 */
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.Interfaces.Repositories;
using System.Collections.Generic;
using System.Linq;
using System;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class DocumentGroupByRegisterTypeCountRepository : IDocumentGroupByRegisterTypeCountRepository
    {
        public IList<DocumentGroupByRegisterTypeCountDTO> ReadDocumentsTypesCount(
            DateTime reportingPeriodFrom, 
            DateTime reportingPeriodTo)
        {
            // ToList runs the query before the using block disposes the context, so the returned
            // list does not depend on the disposed context.
            using (FkApiDbContext context = new FkApiDbContext())
            {
                // A definition matches a document only when both the shortcut (DSkrot against
                // Skrot) and RokId agree. DZs values 1 or 3 map to Sale, 2 or 4 map to Purchase,
                // and any other value maps to None, so DZs 4 yields Purchase. The filter includes
                // reportingPeriodFrom and excludes reportingPeriodTo.
                var joinedQuery = context
                    .DocumentDefinitions
                    .Join(
                        context.Documents,
                        dd => new { dd.DSkrot, dd.RokId },
                        d => new { DSkrot = d.Skrot, d.RokId },
                        (dd, d) => new
                        {
                            DocumentShortcut = d.Skrot,
                            DocumentPattern = (DocumentPattern)dd.DWzor, 
                            RegisterType = dd.DZs == 1 || dd.DZs == 3
                                ? RegisterType.Sale
                                : dd.DZs == 2 || dd.DZs == 4
                                    ? RegisterType.Purchase
                                    : RegisterType.None,
                            ReportingPeriod = d.Dataokr.Value,
                        })
                    .Where(d => d.ReportingPeriod < reportingPeriodTo && d.ReportingPeriod >= reportingPeriodFrom);

                // Because the full ReportingPeriod value is part of the key, each distinct date
                // produces its own row. For example, five documents with the same shortcut on two
                // different dates become two rows whose Count values add up to five.
                var result = joinedQuery.GroupBy(d => new
                {
                    d.DocumentShortcut,
                    d.DocumentPattern,
                    d.RegisterType,
                    d.ReportingPeriod,
                })
                .Select(g =>
                    new DocumentGroupByRegisterTypeCountDTO
                    {
                        DocumentShortcut = g.Key.DocumentShortcut,
                        DocumentPattern = g.Key.DocumentPattern,
                        RegisterType = g.Key.RegisterType,
                        ReportingPeriod = g.Key.ReportingPeriod,
                        Count = g.Count()
                    })
                .OrderBy(r => r.ReportingPeriod)
                .ToList();

                return result;
            }
        }
    }
}
