/*
 * Reads billing plan creation rows for a year through raw SQL queries, opening a new RmkDbContext
 * in each call, and turns the flat rows into a flattened account tree of DocumentRecord items.
 * Each row carries six hierarchy codes (Synt and Lvl1 to Lvl5). CreateSubNodes walks these codes
 * using the shared static selectors table. It emits an account header for each non-zero code and
 * the row's own records where its path ends. Rows are sorted by the hierarchy before mapping, so
 * the output lists each header followed by everything beneath it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.FK.Api.BusinessLayer.BillingPlanDomainModel;
using PrilaDex.FK.Api.BusinessLayer.Entities.RMK;
using PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO;
using PrilaDex.FK.Api.Interfaces.Repositories.BillingPlanDal;

namespace PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal
{
    public class BillingPlanCreationRecordsRepository : IBillingPlanCreationRecordsRepository
    {
        /// <summary>
        /// Hierarchy levels from the root down. The list index is the depth that CreateSubNodes is
        /// working on, and each pair reads a row's code and display name at that depth.
        /// </summary>
        private static readonly List<(Func<BillingPlanTreeDocBase, int> code, Func<BillingPlanTreeDocBase, string> name)> selectors = new()
        {
            (x => x.Synt, x => x.SyntName),
            (x => x.Lvl1, x => x.NameLvl1),
            (x => x.Lvl2, x => x.NameLvl2),
            (x => x.Lvl3, x => x.NameLvl3),
            (x => x.Lvl4, x => x.NameLvl4),
            (x => x.Lvl5, x => x.NameLvl5)
        };

        public IEnumerable<DocumentRecord> ReadAllForYear(short yearId)
        {
            using RmkDbContext context = new();

            // The sort matters because CreateSubNodes uses GroupBy, which keeps groups in order of
            // first appearance. Sorting by every level and then RecordId therefore yields
            // ascending siblings and records.
            List<BillingPlanCreationDocDbo> rows = context.BillingPlanCreationDocDbos
                .SqlQuery(string.Format(SqlResources.BillingPlanCreationDocs, yearId))
                .AsNoTracking()
                .Where(x => x.DocumentYearId == yearId)
                .OrderBy(x => x.Synt)
                .ThenBy(x => x.Lvl1)
                .ThenBy(x => x.Lvl2)
                .ThenBy(x => x.Lvl3)
                .ThenBy(x => x.Lvl4)
                .ThenBy(x => x.Lvl5)
                .ThenBy(x => x.RecordId)
                .ToList();

            return MapToDocumentRecordsTree(rows);
        }

        /// <summary>
        /// Returns the Allow flag from the first row of the show-all-accounts query for the year.
        /// </summary>
        public bool? CanShowAllAccounts(short yearId)
        {
            using RmkDbContext context = new();

            BillingPlanCreationShowAllAccountsDbo result = context.BillingPlanCreationShowAllAccountsDbos
                .SqlQuery(string.Format(SqlResources.BillingPlanCreationShowAllAccounts, yearId)).FirstOrDefault();

            return result.Allow;
        }

        /// <summary>
        /// Same pipeline as ReadAllForYear, but over the with-account query, with allowDictionary
        /// formatted into the SQL as the second argument. Rows with Id 0 still produce account
        /// headers through their codes but no records.
        /// </summary>
        public IEnumerable<DocumentRecord> ReadAllWithAcountsForYear(short yearId, bool allowDictionary)
        {
            using RmkDbContext context = new();

            List<BillingPlanCreationDocWithAccountDbo> rows = context.BillingPlanCreationDocWithAccountDbos
                .SqlQuery(string.Format(SqlResources.BillingPlanCreationDocsWithAccounts, yearId, allowDictionary))
                .AsNoTracking()
                .Where(x => x.DocumentYearId == yearId)
                .OrderBy(x => x.Synt)
                .ThenBy(x => x.Lvl1)
                .ThenBy(x => x.Lvl2)
                .ThenBy(x => x.Lvl3)
                .ThenBy(x => x.Lvl4)
                .ThenBy(x => x.Lvl5)
                .ThenBy(x => x.RecordId)
                .ToList();

            return MapToDocumentRecordsTree(rows);
        }

        public IEnumerable<DocumentRecord> ReadCorrectionRecordsFor(IEnumerable<int> documentPosition, int recordId, short yearId)
        {
            int[] positions = documentPosition.ToArray();
            // Resizing pads a short position with zeros and drops anything past six levels. For
            // example, [101, 2] becomes synt 101, lvl1 2 and zeros for lvl2 to lvl5, which matches
            // rows sitting directly under account 101-2.
            Array.Resize(ref positions, 6);
            int synt = positions[0];
            int lvl1 = positions[1];
            int lvl2 = positions[2];
            int lvl3 = positions[3];
            int lvl4 = positions[4];
            int lvl5 = positions[5];

            using RmkDbContext context = new();

            // Keeps only records whose six levels all match the position, excluding the row whose
            // Id equals recordId. No ordering is applied, so records keep the query's order.
            List<BillingPlanCreationDocDbo> rows = context.BillingPlanCreationDocDbos
                .SqlQuery(string.Format(SqlResources.BillingPlanCreationDocs, yearId))
                .AsNoTracking()
                .Where(x => x.DocumentYearId == yearId && x.Id != recordId && x.Synt == synt && x.Lvl1 == lvl1 && x.Lvl2 == lvl2 && x.Lvl3 == lvl3 && x.Lvl4 == lvl4 && x.Lvl5 == lvl5)
                .ToList();

            return MapToDocumentRecordsTree(rows);
        }

        private IEnumerable<DocumentRecord> MapToDocumentRecordsTree<T>(List<T> input) where T : BillingPlanCreationDocBase
        {
            // Starts the recursion at the root level with no parent number.
            return CreateSubNodes(input);
        }

        /// <summary>
        /// Builds a preorder list recursively. At the level given by selectorIndex, each distinct
        /// non-zero code becomes a header followed by the result of recursing into its rows at the
        /// next index. Rows whose code is 0 at this level end here and are mapped as records under
        /// parentNumber.
        /// </summary>
        private List<DocumentRecord> CreateSubNodes<T>(IEnumerable<T> input, string parentNumber = null, int selectorIndex = 0) where T : BillingPlanTreeDocBase
        {
            List<DocumentRecord> list = new();
            // An empty group yields an empty list, and the early return also keeps First() below
            // from throwing.
            if (!input.Any())
            {
                return list;
            }
            // The runtime type of the first row picks the mapper for the whole input. Each public
            // method passes rows from a single query type.
            Type type = input.First().GetType();
            // Past Lvl5, every remaining row has a full six-level path, so all of them become
            // records under the deepest header.
            if (selectorIndex >= selectors.Count)
            {
                IEnumerable<DocumentRecord> data = null;
                if (type == typeof(BillingPlanCreationDocWithAccountDbo) || type == typeof(BillingPlanCreationDocDbo))
                {
                    // The input here already shares one Lvl5 code, so this grouping yields a
                    // single group.
                    foreach (IGrouping<int, BillingPlanTreeDocBase> group in input.GroupBy(selectors[selectors.Count - 1].code))
                    {
                        if (type == typeof(BillingPlanCreationDocDbo))
                        {
                            data = group.Select(x => MapCreationDocumentRecordFromDbo(parentNumber, (BillingPlanCreationDocDbo)x));
                        }

                        if (type == typeof(BillingPlanCreationDocWithAccountDbo))
                        {
                            // Rows with Id 0 are skipped, so they contribute headers through their
                            // codes but no record.
                            data = group.Cast<BillingPlanCreationDocWithAccountDbo>().Where(x => x.Id != 0).Select(x => MapCreationDocumentRecordFromDbo(parentNumber, x));
                        }

                        list.AddRange(data);
                    }
                }

                return list;
            }

            foreach (IGrouping<int, BillingPlanTreeDocBase> group in input.GroupBy(selectors[selectorIndex].code))
            {
                BillingPlanTreeDocBase first = group.First();
                // A zero code means the row's path stopped at the previous level. For example,
                // Synt 101, Lvl1 2, Lvl2 0 becomes a record whose parent is 101-2.
                if (selectors[selectorIndex].code(first) == 0)
                {
                    IEnumerable<DocumentRecord> data = null;
                    if (type == typeof(BillingPlanCreationDocDbo))
                    {
                        data = group.Select(x => MapCreationDocumentRecordFromDbo(parentNumber, (BillingPlanCreationDocDbo)x));
                    }

                    if (type == typeof(BillingPlanCreationDocWithAccountDbo))
                    {
                        // The same Id 0 exclusion as at the deepest level applies here.
                        data = group.Cast<BillingPlanCreationDocWithAccountDbo>().Where(x => x.Id != 0).Select(x => MapCreationDocumentRecordFromDbo(parentNumber, x));
                    }

                    list.AddRange(data);
                }
                else
                {
                    // Only the root code is zero-padded to three digits. For example, Synt 5 gives
                    // "005", and a Lvl1 of 7 under it stays "7", giving the full number "005-7".
                    string selectString = string.IsNullOrEmpty(parentNumber) ? selectors[selectorIndex].code(first).ToString("D3") : selectors[selectorIndex].code(first).ToString();
                    list.Add(new DocumentRecord
                    {
                        AccountFullNumber = string.IsNullOrEmpty(parentNumber) ? selectString : parentNumber + "-" + selectString,
                        AccountNumber = selectString,
                        ParentAccountNumber = parentNumber,
                        AccountName = selectors[selectorIndex].name(first)
                    });
                    // Passing the full number as the parent makes each child's ParentAccountNumber
                    // equal this header's AccountFullNumber.
                    list.AddRange(CreateSubNodes(group, string.IsNullOrEmpty(parentNumber) ? selectString : parentNumber + "-" + selectString, selectorIndex + 1));
                }
            }

            return list;
        }

        /// <summary>
        /// Maps a with-account row to a record, reading the nullable DocumentId, RecordId and
        /// Amount with .Value. AccountFullNumber gets a new GUID, so each record has a unique key
        /// distinct from the dash-joined header numbers. DocumentSite 0 maps to Debit and any other
        /// value to Credit.
        /// </summary>
        private DocumentRecord MapCreationDocumentRecordFromDbo(string parentNumber, BillingPlanCreationDocWithAccountDbo x)
        {
            DocumentRecord documentRecord = new()
            {
                AccountFullNumber = Guid.NewGuid().ToString(),
                ParentAccountNumber = parentNumber,
                RecordDescription = x.DocumentDescription,
                DocumentId = x.DocumentId.Value,
                RecordId = x.RecordId.Value,
                DocumentYearId = x.DocumentYearId,
                Amount = (decimal)x.Amount.Value,
                Side = x.DocumentSite == 0 ? new DocumentSide(DocumentSideEnum.Debit) : new DocumentSide(DocumentSideEnum.Credit),
                EvidenceNumber = x.FullEvidenceNumber,
                DocumentDate = x.DocumentDate,
                DocumentNumber = x.DocumentName,
                Id = x.Id,
                FormattedAccount = x.FullEvidenceNumber
            };

            return documentRecord;
        }

        /// <summary>
        /// Same mapping for plain creation rows, whose fields are read directly. EvidenceNumber and
        /// FormattedAccount both take FullEvidenceNumber.
        /// </summary>
        private DocumentRecord MapCreationDocumentRecordFromDbo(string parentNumber, BillingPlanCreationDocDbo x)
        {
            DocumentRecord documentRecord = new()
            {
                AccountFullNumber = Guid.NewGuid().ToString(),
                ParentAccountNumber = parentNumber,
                RecordDescription = x.DocumentDescription,
                DocumentId = x.DocumentId,
                RecordId = x.RecordId,
                DocumentYearId = x.DocumentYearId,
                Amount = (decimal)x.Amount,
                Side = x.DocumentSite == 0 ? new DocumentSide(DocumentSideEnum.Debit) : new DocumentSide(DocumentSideEnum.Credit),
                EvidenceNumber = x.FullEvidenceNumber,
                DocumentDate = x.DocumentDate,
                DocumentNumber = x.DocumentName,
                Id = x.Id,
                FormattedAccount = x.FullEvidenceNumber
            };

            return documentRecord;
        }
    }
}
