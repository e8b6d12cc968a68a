/*
 * Builds a billing-plan preview as a flat list of tree rows covering a set of months. `ReadAllFor`
 * loads two kinds of document rows (from a stored procedure and from a resource SQL query) and
 * their monthly installments for the date range, then hands everything to `CreateSubNodes`.
 * `CreateSubNodes` groups the documents level by level through the `selectors` table and emits
 * each group row just before its children. Each document is mapped to a record by one of the
 * `MapDynamicFromDbo` overloads, and `ApplyAdditionalColumns` adds per-month "Wn"/"Ma" installment
 * fields and the closing balances.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using LinqKit;
using PrilaDex.FK.Api.BusinessLayer.BillingPlanDomainModel;
using PrilaDex.FK.Api.BusinessLayer.Entities.RMK;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.BusinessLayer.Model;
using PrilaDex.FK.Api.BusinessLayer.Models;
using PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.Repositories.BillingPlanDal;
using PrilaDex.FK.Api.Interfaces.Repositories.BillingPlanDal.Helpers;
using PrilaDex.Forte.Common.DAL;
using PrilaDex.Users.Interfaces;

namespace PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal
{
    /// <summary>
    /// Loads billing-plan preview documents and installments and returns them as a depth-first
    /// sequence of group rows and document rows.
    /// </summary>
    public class BillingPlanPreviewRecordsRepository : IBillingPlanPreviewRecordsRepository
    {
        /// <summary>
        /// Used only by `GetNumerEwidencyjny`.
        /// </summary>
        private readonly IFkEvidenceNumbers fkEvidenceNumbers;

        /// <summary>
        /// Stores the evidence-number service as given, with no null check.
        /// </summary>
        public BillingPlanPreviewRecordsRepository(IFkEvidenceNumbers fkEvidenceNumbers)
        {
            this.fkEvidenceNumbers = fkEvidenceNumbers;
        }

        /// <summary>
        /// Returns a lazily built sequence; all database reads finish before it returns, so
        /// enumerating the result needs no open context. Each enumeration rebuilds the records from
        /// the loaded lists.
        /// </summary>
        public IEnumerable<BillingPlanRecord> ReadAllFor(IEnumerable<DateTime> months)
        {
            var docDbos = new List<BillingPlanTreeDocBase>();
            var installmentColumns = new List<RMK_BillingPlanPreviewInstallmentDbo>();
            var withoutCreationColumns= new List<RMK_BillingPlanPreviewInstallmentWithoutCreationDocDbo>();
            // An empty `months` makes `First()` throw `InvalidOperationException`.
            var sortedMonths = months.OrderBy(x=>x).ToList();
            var startDate = sortedMonths.First();
            var endDate = sortedMonths.Last();
            // Extends the range end to the last day of its month, for example 2024-02-10 becomes
            // 2024-02-29. The start date is used as given, so months should be first-of-month
            // values for whole months to be covered.
            endDate = new DateTime(endDate.Year, endDate.Month, DateTime.DaysInMonth(endDate.Year, endDate.Month));
            // The stored procedure runs in its own context before the context below is opened.
            var fromProc = GetBillingPlanPreviewDocDbo(startDate, endDate);
            docDbos.AddRange(fromProc);
            using (var db = new RmkDbContext())
            {
                installmentColumns.AddRange(db.BillingPlanPreviewInstallmentDbos.AsNoTracking().Where(x=>x.Date >= startDate && x.Date <= endDate).ToList().Where(x=>x!=null));
                // The resource SQL gets both dates as yyyyMMdd text through `string.Format`
                // placeholders, not SQL parameters.
                var sql = string.Format(SqlResources.BillingPlanPreviewsWithoutDocs, startDate.ToString("yyyyMMdd"), endDate.ToString("yyyyMMdd"));
                docDbos.AddRange(db.BillingPlanPreviewsWithoutCreationDocDbos.SqlQuery(sql).AsNoTracking().ToList().Where(x=>x!=null));
                withoutCreationColumns.AddRange(db.BillingPlanPreviewInstallmentWithoutCreationDocDbos.AsNoTracking().Where(x=>x.Date >= startDate && x.Date <= endDate).ToList().Where(x=>x!=null));
            }
            // Normal installments are keyed by the int document `Id`; without-creation
            // installments are keyed by `BillingPlanId`, which is matched against the Guid `Id` of
            // a without-creation document.
            return MapToDocumentRecordsTree(docDbos, installmentColumns.ToLookup(x=>x.Id), withoutCreationColumns.ToLookup(x=>x.BillingPlanId), sortedMonths);
        }

        public IEnumerable<BillingPlanPreviewDocDbo> GetBillingPlanPreviewDocDbo(DateTime startDate, DateTime endDate)
        {
            // Dates are passed as SQL parameters `@periodFrom` and `@periodTo`.
            var sql = $"EXEC [FK].[BillingPlanPreviewDocs] @periodFrom, @periodTo";
            var parameters = CreateSqlParametersForBillingPlanPreviewDocs(startDate, endDate);
            
            using (var dbContext = new RmkDbContext())
                return dbContext.BillingPlanPreviewDocDbos.SqlQuery(sql, parameters).AsNoTracking().ToList().Where(x=>x!=null);
        }

        private SqlParameter[] CreateSqlParametersForBillingPlanPreviewDocs(DateTime startDate, DateTime endDate)
        {
            return new[]
            {
                new SqlParameter("@periodFrom", startDate),
                new SqlParameter("@periodTo", endDate)
            };
        }

        /// <summary>
        /// Ordered tree levels, root first: each pair gives the grouping key and the display name
        /// for one depth. The list order sets both the depth of a level and its place in account
        /// numbers.
        /// </summary>
        private static readonly List<ValueTuple<Func<BillingPlanTreeDocBase, int>, Func<BillingPlanTreeDocBase, string>>> selectors = new List<ValueTuple<Func<BillingPlanTreeDocBase, int>, Func<BillingPlanTreeDocBase, string>>>()
        {
            new ValueTuple<Func<BillingPlanTreeDocBase, int>, Func<BillingPlanTreeDocBase, string>>(x=>x.Synt, x=>x.SyntName),
            new ValueTuple<Func<BillingPlanTreeDocBase, int>, Func<BillingPlanTreeDocBase, string>>(x=>x.Lvl1, x=>x.NameLvl1),
            new ValueTuple<Func<BillingPlanTreeDocBase, int>, Func<BillingPlanTreeDocBase, string>>(x=>x.Lvl2, x=>x.NameLvl2),
            new ValueTuple<Func<BillingPlanTreeDocBase, int>, Func<BillingPlanTreeDocBase, string>>(x=>x.Lvl3, x=>x.NameLvl3),
            new ValueTuple<Func<BillingPlanTreeDocBase, int>, Func<BillingPlanTreeDocBase, string>>(x=>x.Lvl4, x=>x.NameLvl4),
            new ValueTuple<Func<BillingPlanTreeDocBase, int>, Func<BillingPlanTreeDocBase, string>>(x=>x.Lvl5, x=>x.NameLvl5),
        };
        
        /// <summary>
        /// Starts the tree at the root, with no parent number and the first selector.
        /// </summary>
        private IEnumerable<BillingPlanRecord> MapToDocumentRecordsTree(IEnumerable<BillingPlanTreeDocBase> input, ILookup<int, RMK_BillingPlanPreviewInstallmentDbo> installmentColumns, ILookup<Guid, RMK_BillingPlanPreviewInstallmentWithoutCreationDocDbo> withoutCreationColumns, IReadOnlyCollection<DateTime> months)
        {
            return CreateSubNodes(input, installmentColumns, withoutCreationColumns, months, null, 0);
        }
        
        /// <summary>
        /// Recursive iterator. At each depth it groups `input` by that depth's key and yields a
        /// group row, then that group's subtree, so rows come out depth-first with each parent
        /// before its children.
        /// </summary>
        private IEnumerable<BillingPlanRecord> CreateSubNodes(IEnumerable<BillingPlanTreeDocBase> input, ILookup<int, RMK_BillingPlanPreviewInstallmentDbo> installmentColumns, ILookup<Guid, RMK_BillingPlanPreviewInstallmentWithoutCreationDocDbo> withoutCreationColumns, IReadOnlyCollection<DateTime> months, string parentNumber, int selectorIndex)
        {
            // All six levels are used up, so every remaining document is emitted as a leaf under
            // the full account path.
            if (selectorIndex >= selectors.Count)
            {
                var lowestGroup = input.GroupBy(selectors[selectors.Count-1].Item1);
                foreach (var by in lowestGroup)
                {
                    var res = by.Select(x => MapDynamicFromDboBase(parentNumber, x, installmentColumns, withoutCreationColumns, months));
                    foreach (var r in res)
                    {
                        yield return r;
                    }
                }
            }
            else
            {
                var groupedBy = input.GroupBy(selectors[selectorIndex].Item1);
                foreach (var item in groupedBy)
                {
                    var fst = item.First();
                    // A key of 0 means the document has no node at this depth: its documents are
                    // attached directly under `parentNumber` and no deeper grouping is done for
                    // them.
                    if (selectors[selectorIndex].Item1(fst) == 0)
                    {
                        var res = item.Select(x => MapDynamicFromDboBase(parentNumber, x, installmentColumns, withoutCreationColumns, months));
                        foreach (var r in res)
                        {
                            yield return r;
                        }
                    }
                    else
                    {
                        // Top-level numbers are zero-padded to three digits and deeper ones are
                        // not, so keys 7 then 12 give "007" and then "007-12".
                        var accountNumber = string.IsNullOrEmpty(parentNumber) 
                            ? selectors[selectorIndex].Item1(fst).ToString("D3")
                            : selectors[selectorIndex].Item1(fst).ToString();
                        var record = new BillingPlanRecord
                        {
                            AccountFullNumber = string.IsNullOrEmpty(parentNumber)
                                ? accountNumber
                                : parentNumber + "-" + accountNumber,
                            AccountNumber = accountNumber,
                            ParentAccountNumber = parentNumber,
                            Account = accountNumber + ": " + selectors[selectorIndex].Item2(fst),
                            DocumentName = null,
                            DocumentId = null,
                            RecordId = null,
                            DocumentYearId = null,
                            RecordDescription = null,
                            Amount = null,
                            Correction = null,
                            IsBilled = null,
                            HaveBO = null,
                            DueBO = null,
                            HaveBZ = null,
                            DueBZ = null,
                            PlanHaveBZ = null,
                            PlanDueBZ = null,
                            Side = null,
                            IsConfirmed = null,
                            DocumentDate = null,
                            IncomeDate = null,
                            PeriodDate = null,
                            Id = null,
                            FirstMonth = months.Min(),
                        };

                        // Group rows get empty Wn/Ma fields for every month, so they carry the
                        // same month fields as document rows.
                        foreach (var m in months)
                        {
                            record.AddAdditionalField("Wn " + m.ToString("yyyy-MM"), null);
                            record.AddAdditionalField("Ma " + m.ToString("yyyy-MM"), null);
                        }

                        yield return record;

                        // Recurses with only this group's documents, the extended account path and
                        // the next selector.
                        foreach (var r in CreateSubNodes(item, installmentColumns, withoutCreationColumns, months, string.IsNullOrEmpty(parentNumber)
                                     ? accountNumber
                                     : parentNumber + "-" + accountNumber, (selectorIndex + 1)))
                        {
                            yield return r;
                        }
                    }
                }
                
            }
            
        }
        
        /// <summary>
        /// Picks the mapping overload by runtime type; any other type, including null, throws
        /// `ArgumentException`.
        /// </summary>
        private BillingPlanRecord MapDynamicFromDboBase(string parentNumber, BillingPlanTreeDocBase x, ILookup<int, RMK_BillingPlanPreviewInstallmentDbo> installmentColumns, ILookup<Guid, RMK_BillingPlanPreviewInstallmentWithoutCreationDocDbo> withoutCreationColumns, IReadOnlyCollection<DateTime> months)
        {
            return (x) switch
            {
                BillingPlanPreviewDocDbo docDbo => MapDynamicFromDbo(parentNumber, docDbo, installmentColumns, months),
                BillingPlanPreviewWithoutCreationDocDbo docDbo => MapDynamicFromDbo(parentNumber, docDbo, withoutCreationColumns, months),
                _ => throw new ArgumentException("Nieobsługiwany typ: " + x?.GetType().FullName, "x")
            };
        }

        /// <summary>
        /// Maps a document from the stored procedure. Its `AccountFullNumber` is "d" plus the int
        /// id, for example "d42".
        /// </summary>
        private static BillingPlanRecord MapDynamicFromDbo(string parentNumber, BillingPlanPreviewDocDbo docDbo, ILookup<int, RMK_BillingPlanPreviewInstallmentDbo> columns, IReadOnlyCollection<DateTime> months)
        {
            var result = new BillingPlanRecord()
            {
                AccountFullNumber = $"d{docDbo.Id}",
                AccountNumber = null,
                ParentAccountNumber = parentNumber,
                RecordDescription = docDbo.DocumentDescription,
                DocShortcut = docDbo.DocShortcut,
                Account = docDbo.FullEvidenceNumber,
                DocumentName = docDbo.DucumentName,
                DocumentId = docDbo.dokTworzId,
                RecordId = docDbo.zapisTworzIdDlaRozliczen,
                DocumentYearId = docDbo.dokTworzRokId,
                Amount = (decimal) docDbo.Amount,
                Correction = (decimal?) docDbo.CorrectionCost,
                IsBilled = docDbo.IsBilled,
                HaveBO = (decimal?) (docDbo.Side != DocumentSideEnum.Both ? docDbo.HaveBO : null),
                DueBO = (decimal?) (docDbo.Side != DocumentSideEnum.Both ? null : docDbo.DueBO),
                Side = docDbo.Side == DocumentSideEnum.Both ? new DocumentSide(DocumentSideEnum.Our) : new DocumentSide(DocumentSideEnum.Both),
                IsConfirmed = docDbo.State != FkDokStatus.fkDokNieZatwierdzony,
                DocumentDate = docDbo.DocumentDate,
                IncomeDate = docDbo.IncomeDate,
                PeriodDate = docDbo.PeriodDate,
                Id = docDbo.Id.ToString(),
                DimensioningStatus = (BillingPlanDimensioningStatus)docDbo.DimensioningStatus,
            };

            // Installments are limited to the first requested month through the last day of the
            // latest month, the same end rule as in `ReadAllFor`.
            var firstMonth = months.Min();
            result.FirstMonth = firstMonth;
            var lastMonth = months.Max();
            lastMonth = new DateTime(lastMonth.Year, lastMonth.Month, DateTime.DaysInMonth(lastMonth.Year, lastMonth.Month));
            
            // A document id missing from the lookup gets an empty list, so its month fields are
            // all null.
            var columnsWithinYear = columns.Contains(docDbo.Id) ? columns[docDbo.Id].Where(x=>x.Date <= lastMonth && x.Date >= firstMonth).ToList() : new List<RMK_BillingPlanPreviewInstallmentDbo>(0);

            ApplyAdditionalColumns(months, result, columnsWithinYear);

            return result;
        }

        /// <summary>
        /// Maps a document without a creation document, identified by a Guid. It has no evidence
        /// number, document id or record id, and `Description` serves as its name.
        /// </summary>
        private static BillingPlanRecord MapDynamicFromDbo(string parentNumber, BillingPlanPreviewWithoutCreationDocDbo docDbo, ILookup<Guid, RMK_BillingPlanPreviewInstallmentWithoutCreationDocDbo> columns, IReadOnlyCollection<DateTime> months)
        {
            var result = new BillingPlanRecord()
            {
                AccountFullNumber = $"{docDbo.Id}",
                AccountNumber = null,
                ParentAccountNumber = parentNumber,
                RecordDescription = null,
                Account = null,
                DocumentName = docDbo.Description,
                DocumentId = null,
                RecordId = null,
                DocumentYearId = null,
                Amount = (decimal) docDbo.Amount,
                Correction = (decimal?) docDbo.CorrectionCost,
                IsBilled = docDbo.IsBilled,
                HaveBO = (decimal?) (docDbo.Side == DocumentSideEnum.Our ? docDbo.HaveBO : null),
                DueBO = (decimal?) (docDbo.Side == DocumentSideEnum.Both ? docDbo.DueBO : null),
                Side = docDbo.Side == DocumentSideEnum.Both ? new DocumentSide(DocumentSideEnum.Our) : new DocumentSide(DocumentSideEnum.Both),
                IsConfirmed = docDbo.State != FkDokStatus.fkDokNieZatwierdzony,
                IncomeDate = docDbo.IncomeDate,
                DocumentDate = docDbo.DocumentDate,
                PeriodDate = docDbo.PeriodDate,
                Id = $"{docDbo.Id}",
                DimensioningStatus = (BillingPlanDimensioningStatus)docDbo.DimensioningStatus,
            };

            var firstMonth = months.Min();
            result.FirstMonth = firstMonth;
            var lastMonth = months.Max();
            lastMonth = new DateTime(lastMonth.Year, lastMonth.Month, DateTime.DaysInMonth(lastMonth.Year, lastMonth.Month));
            
            var columnsWithinYear = columns.Contains(docDbo.Id) ? columns[docDbo.Id].Where(x=>x.Date <= lastMonth && x.Date >= firstMonth).ToList() : new  List<RMK_BillingPlanPreviewInstallmentWithoutCreationDocDbo>(0);

            ApplyAdditionalColumns(months, result, columnsWithinYear);
            
            return result;
        }

        /// <summary>
        /// Fills a "Wn yyyy-MM" and a "Ma yyyy-MM" field for each month and derives the closing
        /// balances from the opening balances. The "BZ" running totals subtract every installment,
        /// while the "CNF" ones subtract only billed installments.
        /// </summary>
        private static void ApplyAdditionalColumns<TInstallmentColumns>(IEnumerable<DateTime> months, BillingPlanRecord r, IReadOnlyCollection<TInstallmentColumns> columnsWithinYear)
            where TInstallmentColumns : BillingPlanPreviewInstallmentBase
        {
            // Null opening balances count as 0 here; the final null or 0 check below uses the
            // original values.
            var saldoZaMaWyrowCNF = r.HaveBO.GetValueOrDefault();
            var saldoZaWnWyrowCNF = r.DueBO.GetValueOrDefault();
            var saldoZaMaWyrowBZ = r.HaveBO.GetValueOrDefault();
            var saldoZaWnWyrowBZ = r.DueBO.GetValueOrDefault();

            // Corrections of any side within the range are summed and later added to all four
            // closing balances. `Cost.Value` throws if a cost is null.
            var sumCorrections = columnsWithinYear.Where(x=>x.IsCorrection).Select(x=>(decimal)x.Cost.Value).Sum();

            foreach (var month in months)
            {
                // Side Both fills "Wn" and side Our fills "Ma". Only the first non-correction
                // match whose `Date` equals the month value exactly is used; further matches are
                // neither shown nor subtracted.
                var column = columnsWithinYear.FirstOrDefault(x=>x.Side == DocumentSideEnum.Both && x.Date == month && !x.IsCorrection);
                var rec = columnsWithinYear.FirstOrDefault(x=>x.Side == DocumentSideEnum.Our && x.Date == month && !x.IsCorrection);
                
                if (column != null)
                {
                    r.AddAdditionalField("Wn " + month.ToString("yyyy-MM"), new BillingInstallmentCost
                    {
                        Cost = (decimal) column.Cost.Value,
                        IsBilled = column.IsBilled,
                        BillingDocumentId = column.BillingDocumentId,
                        BillingDocumentYearId = column.BillingDocumentYearId,
                        Month = month
                    });
                    saldoZaWnWyrowBZ -= (decimal) column.Cost.Value;
                    // A billed installment reduces both totals, and an unbilled one reduces only
                    // the plan total.
                    saldoZaWnWyrowCNF -= (decimal) (column.IsBilled ? column.Cost.Value : 0.0);
                }
                else
                {
                    r.AddAdditionalField("Wn " + month.ToString("yyyy-MM"), null);
                }
                if (rec != null)
                {
                    r.AddAdditionalField("Ma " + month.ToString("yyyy-MM"), new BillingInstallmentCost
                    {
                        Cost = (decimal) rec.Cost.Value,
                        IsBilled = rec.IsBilled,
                        BillingDocumentId = rec.BillingDocumentId,
                        BillingDocumentYearId = rec.BillingDocumentYearId,
                        Month = month
                    });
                    saldoZaMaWyrowBZ -= (decimal) rec.Cost.Value;
                    saldoZaMaWyrowCNF -= (decimal) (rec.IsBilled ? rec.Cost.Value : 0.0);
                }
                else
                {
                    r.AddAdditionalField("Ma " + month.ToString("yyyy-MM"), null);
                }
            }

            // Example: `DueBO` 1000, a billed 300 in January, an unbilled 200 in February and a
            // correction of 50 give a `DueBZ` of 1000-300+50=750 and a `PlanDueBZ` of
            // 1000-300-200+50=550. A null or zero `DueBO` is copied as is, and corrections are
            // then ignored.
            if (r.DueBO == null || r.DueBO == 0)
            {
                r.DueBZ = r.PlanDueBZ = r.DueBO;
            }
            else
            {
                r.DueBZ = saldoZaWnWyrowCNF + sumCorrections;
                r.PlanDueBZ = saldoZaWnWyrowBZ + sumCorrections;
            }

            // Same rule for the Have side, using the "Ma" installments.
            if (r.HaveBO == null || r.HaveBO == 0)
            {
                r.PlanHaveBZ = r.HaveBZ = r.HaveBO;
            }
            else
            {
                r.HaveBZ = saldoZaMaWyrowCNF + sumCorrections;
                r.PlanHaveBZ = saldoZaMaWyrowBZ + sumCorrections;
            }
        }

        /// <summary>
        /// Passes the arguments to the injected evidence-number service and returns its result.
        /// </summary>
        private string GetNumerEwidencyjny(string docTypeShortcut, int docNumber, DateTime dataOkresuDokumentu)
        {
            return fkEvidenceNumbers.GetNumerEwidencyjny(docTypeShortcut, docNumber, dataOkresuDokumentu);
        }
    }
}
