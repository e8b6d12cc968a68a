/*
 * Turns the pending installment rows of a set of billing plans for one month into a single
 * buffered accounting document, then marks those rows as settled by it. BillInstallmentPeriods
 * reads dimension splits from the plan repository. It then queries uncorrected, unsettled rows for
 * plans tied to a creation document and for plans without one, and groups them by document key or
 * by plan id. Each group becomes a two-row position plus extra division rows; the
 * additional-account positions and the header follow, and the document is validated and inserted.
 * Only after a successful insert are the plan tables updated with the new document id, year id and
 * each position's settlement record id.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using PrilaDex.Dimensioning.Services;
using PrilaDex.FK.Api.BusinessLayer.BillingPlanDomainModel;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.DAL.ITG;
using PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.Enums;
using PrilaDex.FK.Api.Interfaces.Repositories.BillingPlanDal;
using PrilaDex.FK.Api.Interfaces.Services;

namespace PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal
{
    /// <summary>
    /// Keeps no per-run state in fields. Each billing run builds its own document, context and
    /// lists, and the injected services are only read.
    /// </summary>
    public class BillBillingPlanRepository : IBillBillingPlanRepository
    {
        /// <summary>
        /// Supplies the posting date for the document dates and the session date, and the year id
        /// used to open the document and stored with the settlement.
        /// </summary>
        private readonly IDateProvider dateProvider;

        /// <summary>
        /// Provides the ITG session the document is opened against; its CurrentDate is set once in
        /// the constructor.
        /// </summary>
        private readonly ITGInitializer itgInitializer;

        /// <summary>
        /// Decides from the collected error and warning texts whether saving may go on.
        /// </summary>
        private readonly ICheckErrorsService checkErrorsService;

        /// <summary>
        /// Supplies the dimensioned items that carry the per-record dimension splits.
        /// </summary>
        private readonly IBillingPlanRepository billingPlanRepository;

        public BillBillingPlanRepository(
            IDateProvider dateProvider,
            ITGInitializer itgInitializer,
            ICheckErrorsService checkErrorsService,
            IBillingPlanRepository billingPlanRepository)
        {
            this.dateProvider = dateProvider;

            this.itgInitializer = itgInitializer;
            // Set before any document is opened, because NewPDokument hands this same ITG object
            // to Open. The date is fixed at construction, so an instance keeps the posting date it
            // was created with.
            this.itgInitializer.ITG.CurrentDate = dateProvider.GetCurrentPostingDate();

            this.checkErrorsService = checkErrorsService;

            this.billingPlanRepository = billingPlanRepository;
        }

        /// <summary>
        /// Public entry point; it passes straight through to BillInstallmentPeriods, which holds
        /// all the logic.
        /// </summary>
        public BillBillingPlanResult BillInstallmentPeriod(
            List<BillingPlanId> billingPlanIds,
            DateTime installmentPeriod,
            string billingName,
            DocumentDefinitionDTO selectedDocumentType)
        {
            return BillInstallmentPeriods(billingPlanIds, installmentPeriod, billingName, selectedDocumentType);
        }

        /// <summary>
        /// Creates a fresh document bound to the ITG session and opened with the current year id
        /// followed by BUFOR. The caller owns the COM object and must release it.
        /// </summary>
        private MXDokFKForte.PDokument NewPDokument()
        {
            var dok = new MXDokFKForte.PDokument();
            var yearId = dateProvider.GetCurrentYearId();
            dok.Open($@"{yearId};BUFOR", itgInitializer.ITG);
            return dok;
        }

        /// <summary>
        /// Builds and saves one document for all given plans and the month that contains
        /// installmentPeriod. It returns Nothing for an empty id list and CloseMonth when no
        /// unsettled rows are found. It returns UpdateDocument's result when validation or saving
        /// fails, and Positive once the plan tables are linked to the new document. The two plan
        /// kinds are handled in two passes that share the position counter, the header total and
        /// the additional-account list.
        /// </summary>
        private BillBillingPlanResult BillInstallmentPeriods(
            List<BillingPlanId> billingPlanIds,
            DateTime installmentPeriod,
            string billingName,
            DocumentDefinitionDTO selectedDocumentType)
        {
            // ReSharper disable once PossibleMultipleEnumeration
            if (!billingPlanIds.Any())
            {
                // Returns before any database or document work, so no COM object is created.
                return BillBillingPlanResult.Nothing;
            }

            // Dimension splits are read once for all plans and indexed by parent key; each group
            // below picks its own items by a document key or a plan-guid key.
            var rmkItems = billingPlanRepository.ReadDimensionedItems(billingPlanIds, installmentPeriod).ToList();
            var rmkItemsLookup = rmkItems.ToLookup(x => x.ParentId);

            // The context is shared by both reads and the final updates, and it is disposed after
            // the finally block has released the document.
            using (var dbContext = new RmkDbContext())
            {
                MXDokFKForte.PDokument dok = null;
                try
                {
                    dok = NewPDokument();
                    // periodStart is day 1 of the month and periodEnd is the last day: a date in a
                    // 30-day month gives day 1 and day 30, because adding a month and taking away
                    // a day lands on the month's end. periodStart is what the SQL compares against
                    // the data column; periodEnd becomes the document date.
                    var periodStart = new DateTime(installmentPeriod.Year, installmentPeriod.Month, 1);
                    var periodEnd = new DateTime(installmentPeriod.Year, installmentPeriod.Month, 1).AddMonths(1).AddDays(-1);

                    //PERIOD SALDO FROM
                    double periodSaldoFrom = 0;

                    // Starts at -1 so that the first group's increment makes its position 0. Every
                    // group of either kind takes the next number, and the additional positions
                    // continue from the last one.
                    var pozycja = -1;
                    // Kept as empty lists rather than null, so the CloseMonth check and the
                    // saldoOpenItem choice still work when one kind has no plans.
                    var duplicates = new List<BillingPlanInstallmentPeriodItemForBillingWithDocument>();
                    var duplicatesWithEmpty = new List<BillingPlanInstallmentPeriodItemForBillingBaseWithoutDocument>();

                    // Collects the extra-account rows of every group, so they can be written after
                    // all main positions.
                    var additionalAccountsForBilling = new List<RMK_BillingPlanInstallmentAdditionalAccountDbo>();
                    // One entry per main position: the settlement record id returned by
                    // NewPosition, plus the keys used to find the rows again in the final update.
                    var billingIdsWithDocs = new List<(int billingRecordId, byte division, DateTime installmentPeriod, int dokTworzId, short dokTworzRokId, int zapisTworzIdDlaRozliczen)>();
                    // One entry per plan-guid position; these rows are later found by plan id and
                    // month rather than by a document key.
                    var billingIdsWithoutDocs = new List<(int billingRecordId, byte division, DateTime installmentPeriod, Guid billingPlanId)>();

                    #region WITH DOCUMENT

                    if (billingPlanIds.Any(x => !x.IsBillingPlanWithEmptyCreationDocument))
                    {
                        // Only plans with a creation document go into this query, and their keys
                        // are embedded in the SQL text.
                        var sqlBpIdsToLoadRozliczeniaMiedzyokr = GetBillinPlanItemsWithDocumentQuery(billingPlanIds.Where(x => !x.IsBillingPlanWithEmptyCreationDocument).ToList(), periodStart);

                        // Rows come back ordered by year id, document id and record id. ToLookup
                        // keeps the order in which keys first appear, so positions follow that
                        // order.
                        duplicates = dbContext.Database.SqlQuery<BillingPlanInstallmentPeriodItemForBillingWithDocument>(sqlBpIdsToLoadRozliczeniaMiedzyokr).ToList();

                        // Each key is one creation-document record: its first row forms the
                        // position and the remaining rows become its extra divisions.
                        foreach (var group in duplicates.ToLookup(x => new { x.dokTworzRokId, x.dokTworzId, x.zapisTworzIdDlaRozliczen }))
                        {
                            // The document header amount is the running total of kwotaTworz, the
                            // group's total that every row of the group repeats, so it is taken
                            // once a group. It is accumulated for both plan kinds before the
                            // header is written.
                            periodSaldoFrom += group.First().kwotaTworz;

                            //SALDO OPEN
                            pozycja++;
                            var first = group.First();
                            // The key must match the ParentId the repository gives the dimensioned
                            // items for this record. A lookup on a missing key yields an empty
                            // sequence, so the position then gets no dimension rows.
                            var rmkKey = new RmkPlanDocumentId(group.Key.dokTworzRokId, group.Key.dokTworzId, group.Key.zapisTworzIdDlaRozliczen);

                            var rmkItemsForBilling = rmkItemsLookup[rmkKey].ToArray();
                            // Extra accounts for the same record and month are read without
                            // tracking, so the descriptions set below change only the loaded
                            // objects.
                            var additional = dbContext.BillingPlanInstallmentAdditionalAccountDbos
                                .AsNoTracking().Where(x => x.dokTworzId == group.Key.dokTworzId &&
                                                           x.dokTworzRokId == group.Key.dokTworzRokId &&
                                                           x.zapisTworzIdDlaRozliczen == group.Key.zapisTworzIdDlaRozliczen &&
                                                           x.PeriodMonthAndYear == periodStart)
                                .ToList();

                            // The extra-account rows take the group's first-row text, which is
                            // also the text the position uses.
                            var additionalSaldoDescr = first.tresc;
                            foreach (var additionalAccount in additional)
                            {
                                additionalAccount.Description = additionalSaldoDescr;
                            }

                            additionalAccountsForBilling.AddRange(additional);

                            // True when any of this group's extra accounts is automatic; it
                            // decides whether 4xx settlement rows get the parallel-record mark.
                            var hasAdditionalAutomaticRecords = HasAdditionalAutomaticRecords(additional);

                            // Writes the due and have rows of the position. Worked example: rows
                            // with kwota 100, 50 and 25 give kwotaTworz 175. The creation-account
                            // row gets 175 and the settlement row gets the first row's 100. The
                            // loop below then adds 50 and 25 as further rows, each on the side
                            // given by its own row's strona.
                            var newPositionId = NewPosition(
                                first.zapisTworzSynt,
                                first.zapisTworzPoz1,
                                first.zapisTworzPoz2,
                                first.zapisTworzPoz3,
                                first.zapisTworzPoz4,
                                first.zapisTworzPoz5,
                                first.zapisRozliczSynt,
                                first.zapisRozliczPoz1,
                                first.zapisRozliczPoz2,
                                first.zapisRozliczPoz3,
                                first.zapisRozliczPoz4,
                                first.zapisRozliczPoz5,
                                first.kwota,
                                first.kwotaTworz,
                                additionalSaldoDescr,
                                ref dok,
                                first.strona,
                                pozycja,
                                hasAdditionalAutomaticRecords,
                                rmkItemsForBilling);

                            // The returned id is the settlement record id of the creation-account
                            // row; the final update writes it into every uncorrected row of this
                            // key for the month.
                            billingIdsWithDocs.Add((newPositionId, 1, installmentPeriod, first.dokTworzId, first.dokTworzRokId, first.zapisTworzIdDlaRozliczen));

                            //ROZPISANIES
                            var rozbicie = 1;

                            // Division numbers continue after the position's own rows, which use 0
                            // and 1, so the first extra row gets 2 and the next gets 3. Each row
                            // after the first becomes a single-sided row of the same position,
                            // with its settlement account, amount and text.
                            foreach (var rozliczenie in group.Skip(1))
                            {
                                rozbicie++;

                                NewDivision(
                                    rozliczenie.zapisRozliczSynt,
                                    rozliczenie.zapisRozliczPoz1,
                                    rozliczenie.zapisRozliczPoz2,
                                    rozliczenie.zapisRozliczPoz3,
                                    rozliczenie.zapisRozliczPoz4,
                                    rozliczenie.zapisRozliczPoz5,
                                    rozliczenie.kwota,
                                    rozliczenie.tresc,
                                    ref dok,
                                    pozycja,
                                    rozbicie,
                                    rozliczenie.strona,
                                    hasAdditionalAutomaticRecords,
                                    rmkItemsForBilling);
                            }
                        }
                    }

                    #endregion

                    #region WITOUT DOCUMENT

                    // Same flow for plans without a creation document: rows are grouped by plan
                    // id, and the plan guid is the key for dimensions and extra accounts.
                    if (billingPlanIds.Any(x => x.IsBillingPlanWithEmptyCreationDocument))
                    {
                        var sqlBpIdsToLoadRozliczeniaMiedzyokrWithoutDocument = GetBillinPlanItemsWithoutDocumentQuery(billingPlanIds.Where(x => x.IsBillingPlanWithEmptyCreationDocument).ToList(), periodStart);

                        duplicatesWithEmpty =
                            dbContext.Database.SqlQuery<BillingPlanInstallmentPeriodItemForBillingBaseWithoutDocument>(sqlBpIdsToLoadRozliczeniaMiedzyokrWithoutDocument)
                                .ToList();

                        foreach (var group in duplicatesWithEmpty.ToLookup(x => new { x.BillingPlanId }))
                        {
                            // Added to the same header total as the document-based groups.
                            periodSaldoFrom += group.First().kwotaTworz;

                            //SALDO OPEN
                            pozycja++;
                            var first = group.First();
                            var rmkKey = new RmkPlanGuid(group.Key.BillingPlanId);

                            var rmkItemsForBilling = rmkItemsLookup[rmkKey].ToArray();
                            // Extra accounts are matched by plan guid and month instead of by the
                            // document key.
                            var additional = dbContext.BillingPlanInstallmentAdditionalAccountDbos
                                .AsNoTracking().Where(x => x.BillingPlanId == group.Key.BillingPlanId &&
                                                                x.PeriodMonthAndYear == periodStart)
                                .ToList();

                            // Added before the descriptions are set. The list holds the same
                            // objects, so they still receive the text.
                            additionalAccountsForBilling.AddRange(additional);

                            var additionalSaldoDescr = first.tresc;
                            foreach (var additionalAccount in additional)
                            {
                                additionalAccount.Description = additionalSaldoDescr;
                            }

                            var hasAdditionalAutomaticRecords = HasAdditionalAutomaticRecords(additional);

                            var newPositionId = NewPosition(
                                first.zapisTworzSynt,
                                first.zapisTworzPoz1,
                                first.zapisTworzPoz2,
                                first.zapisTworzPoz3,
                                first.zapisTworzPoz4,
                                first.zapisTworzPoz5,
                                first.zapisRozliczSynt,
                                first.zapisRozliczPoz1,
                                first.zapisRozliczPoz2,
                                first.zapisRozliczPoz3,
                                first.zapisRozliczPoz4,
                                first.zapisRozliczPoz5,
                                first.kwota,
                                first.kwotaTworz,
                                additionalSaldoDescr,
                                ref dok,
                                first.strona,
                                pozycja,
                                hasAdditionalAutomaticRecords,
                                rmkItemsForBilling);

                            // These positions are found again in the final update by plan id and
                            // month.
                            billingIdsWithoutDocs.Add((newPositionId, 1, installmentPeriod, first.BillingPlanId));

                            //ROZPISANIES
                            var rozbicie = 1;
                            foreach (var rozliczenie in group.Skip(1))
                            {
                                rozbicie++;

                                NewDivision(
                                    rozliczenie.zapisRozliczSynt,
                                    rozliczenie.zapisRozliczPoz1,
                                    rozliczenie.zapisRozliczPoz2,
                                    rozliczenie.zapisRozliczPoz3,
                                    rozliczenie.zapisRozliczPoz4,
                                    rozliczenie.zapisRozliczPoz5,
                                    rozliczenie.kwota,
                                    rozliczenie.tresc,
                                    ref dok,
                                    pozycja,
                                    rozbicie,
                                    rozliczenie.strona,
                                    hasAdditionalAutomaticRecords,
                                    rmkItemsForBilling);
                            }
                        }
                    }

                    #endregion

                    // Nothing is unsettled for the month, so the opened document is not saved and
                    // nothing is updated; the finally block still releases it.
                    if (!duplicates.Any() && !duplicatesWithEmpty.Any())
                    {
                        return BillBillingPlanResult.CloseMonth;
                    }

                    // The header's text, source-document text and creation account come from the
                    // first document-based row when there is one, otherwise from the first
                    // plan-guid row.
                    BillingPlanInstallmentPeriodItemForBillingBase saldoOpenItem = !duplicates.Any() ? (BillingPlanInstallmentPeriodItemForBillingBase)duplicatesWithEmpty.FirstOrDefault() : duplicates.FirstOrDefault();

                    //additional account description uses the same as the saldo open description
                    NewAdditionalPositions(
                        additionalAccountsForBilling,
                        ref dok,
                        pozycja,
                        rmkItems);

                    // The six account levels of the chosen row are combined into the account
                    // number text written to the header.
                    var kontoTworz = new DocumentAccount(new[]
                    {
                         saldoOpenItem.zapisTworzSynt,
                         saldoOpenItem.zapisTworzPoz1,
                         saldoOpenItem.zapisTworzPoz2,
                         saldoOpenItem.zapisTworzPoz3,
                         saldoOpenItem.zapisTworzPoz4,
                         saldoOpenItem.zapisTworzPoz5
                    }).Number;

                    // Fills the header, then validates and inserts the document. The header amount
                    // is the sum of every group's kwotaTworz.
                    var updateResult = UpdateDocument(
                            ref dok,
                            periodSaldoFrom,
                            periodEnd,
                            billingName,
                            saldoOpenItem.tresc,
                            saldoOpenItem.dokTworz,
                            kontoTworz,
                            selectedDocumentType);

                    // A validation refusal or a failed save returns here, before the plan tables
                    // are touched, so the rows stay unsettled.
                    if (updateResult != BillBillingPlanResult.Positive)
                    {
                        return updateResult;
                    }

                    // The id is read from the document after the successful insert; paired with
                    // the current year id, it forms the settlement document key.
                    var dokRozliczId = Convert.ToInt64(dok[@"id"]);
                    var dokRozliczRokId = dateProvider.GetCurrentYearId();

                    // Passes periodStart, so rows are matched by the same first-of-month date the
                    // reads used.
                    UpdateBillingPlanTablesWithBillingDocument(periodStart, billingIdsWithDocs, dokRozliczId, dokRozliczRokId, dbContext, billingIdsWithoutDocs);

                    return updateResult;
                }
                finally
                {
                    // Runs on every exit once the document has been opened, including CloseMonth,
                    // failures and exceptions.
                    if (dok != null)
                    {
                        Marshal.ReleaseComObject(dok);
                    }
                }
            }
        }

        private static void UpdateBillingPlanTablesWithBillingDocument(
            DateTime installmentPeriod,
            List<(int billingRecordId, byte division, DateTime installmentPeriod, int dokTworzId, short dokTworzRokId, int zapisTworzIdDlaRozliczen)> billingIdsWithDocs,
            long dokRozliczId,
            int dokRozliczRokId,
            RmkDbContext dbContext,
            List<(int billingRecordId, byte division, DateTime installmentPeriod, Guid billingPlanId)> billingIdsWithoutDocs)
        {
            // The date goes in as yyyyMMdd text and is cast to smalldatetime in SQL, so it matches
            // only rows stamped with that exact day.
            var periodDate = installmentPeriod.ToString("yyyyMMdd");

            // Matches all uncorrected rows of one creation-document record for the month, so the
            // divisions of a position get the same settlement record id as its first row.
            foreach (var billdata in billingIdsWithDocs)
            {
                var sqlbillrozliczeniaMiedzyokr = @"UPDATE [FK].[rozliczeniaMiedzyokr] " +
                                                  "SET zapisRozliczIdDlaRozliczen = @p0, dokRozliczBufor = 1, dokRozliczId = @p1, dokRozliczRokId = @p2 " +
                                                  "WHERE data = cast(@p3 as smallDateTime) AND korekta = 0 " +
                                                  "AND dokTworzId = @p4 AND dokTworzRokId = @p5 AND zapisTworzIdDlaRozliczen = @p6";

                dbContext.Database.ExecuteSqlCommand(
                    sqlbillrozliczeniaMiedzyokr,
                    billdata.billingRecordId,
                    dokRozliczId,
                    dokRozliczRokId,
                    periodDate,
                    billdata.dokTworzId,
                    billdata.dokTworzRokId,
                    billdata.zapisTworzIdDlaRozliczen);
            }

            // The plan guid is passed as text and compared with the BillingPlanId column.
            foreach (var billdata in billingIdsWithoutDocs)
            {
                var sqlRmkRozliczeniaMiedzyokrBezDokumentu = @"UPDATE [FK].[RMK_RozliczeniaMiedzyokrBezDokumentu] " +
                                                             "SET zapisRozliczIdDlaRozliczen = @p0, dokRozliczBufor = 1, dokRozliczId = @p1, dokRozliczRokId = @p2 " +
                                                             "WHERE data = cast(@p3 as smallDateTime) AND BillingPlanId = @p4";

                dbContext.Database.ExecuteSqlCommand(
                    sqlRmkRozliczeniaMiedzyokrBezDokumentu,
                    billdata.billingRecordId,
                    dokRozliczId,
                    dokRozliczRokId,
                    periodDate,
                    billdata.billingPlanId.ToString());
            }
        }

        /// <summary>
        /// Builds one SQL batch: a temp table of the requested plan ids, then a select of their
        /// uncorrected, not yet settled rows for the month. Each row carries kwotaTworz, its plan's
        /// total for the month. bpIds must not be empty, because an empty UNION leaves incomplete
        /// SQL; the caller calls this only when at least one plan of this kind exists.
        /// </summary>
        private static string GetBillinPlanItemsWithoutDocumentQuery(List<BillingPlanId> bpIds, DateTime periodStart)
        {
            // The name is #rmk1 plus the time of day as a 12-hour hhmmss, so 02:05:09 gives
            // #rmk1020509. The # prefix makes it a session temp table.
            var tableName = @"#rmk1" + DateTime.Now.ToString("hhmmss");
            var sql = @"SELECT allRows.* INTO " + tableName + " FROM (";
            // Each id becomes a one-row select, and the selects are joined with UNION: two ids
            // give two rows, and repeated ids collapse into one.
            foreach (var bpId in bpIds)
            {
                sql += $@"(SELECT '{bpId.Id}' AS BillingPlanId)";
                if (!Equals(bpIds.Last(), bpId))
                {
                    sql += " UNION ";
                }
            }

            sql += ") AS allRows ";

            // kwotaTworz sums kwota over all uncorrected rows of the plan dated periodStart,
            // without the dokRozliczId filter that the outer query applies.
            sql += @"SELECT ro.* " +
                   @",  " +
                   @"(SELECT SUM(roInner.kwota) FROM fk.RMK_RozliczeniaMiedzyokrBezDokumentu roInner" +
                   $" WHERE roInner.BillingPlanId = ro.BillingPlanId AND roInner.korekta = 0 AND roInner.data = cast('{periodStart:yyyyMMdd}' as smallDateTime)" +
                   @"  GROUP BY roInner.BillingPlanId) AS kwotaTworz  " +
                   @"FROM fk.RMK_RozliczeniaMiedzyokrBezDokumentu ro JOIN " + tableName + " rtt " +
                   $@"ON ro.BillingPlanId = rtt.BillingPlanId" +
                   $@" WHERE korekta = 0 AND data = cast('{periodStart:yyyyMMdd}' as smallDateTime) " +
                   @"AND ro.dokRozliczId IS NULL /*AND dokRozliczRokId IS NULL AND zapisRozliczIdDlaRozliczen IS NULL */ " +
                   @"ORDER BY ro.BillingPlanId";
            return sql;
        }

        /// <summary>
        /// Same shape as the plan-guid query, keyed by the creation document's id, year id and
        /// record id. It also joins the document table to produce the dokTworz text.
        /// </summary>
        private static string GetBillinPlanItemsWithDocumentQuery(List<BillingPlanId> bpIds, DateTime periodStart)
        {
            // The #rmk0 prefix keeps this temp table apart from the #rmk1 table of the other
            // query.
            var tableName = @"#rmk0" + DateTime.Now.ToString("hhmmss");
            var sql = @"SELECT allRows.* INTO " + tableName + " FROM (";
            foreach (var bpId in bpIds)
            {
                // The three integers are placed unquoted into the SQL text, one row per plan.
                sql += $@"(SELECT {bpId.ParentDocumentId} AS dokTworzId, " +
                       $@"{bpId.ParentDocumentYearId} AS dokTworzRokId, " +
                       $@"{bpId.RecordDocumentId} AS zapisTworzIdDlaRozliczen)";
                if (!Equals(bpIds.Last(), bpId))
                {
                    sql += " UNION ";
                }
            }

            sql += ") AS allRows ";

            // dokTworz joins the document's shortcut, number and name, so shortcut AB, number 12
            // and a name give "AB 12,  name". The ORDER BY keeps each key's rows together for
            // grouping.
            sql += @"SELECT ro.* , " +
                 @"d.skrot + ' ' + LTRIM(STR(d.numer)) + ',  ' + d.nazwa AS dokTworz, " +
                 @"    (SELECT SUM(roInner.kwota) FROM fk.rozliczeniaMiedzyokr roInner " +
                 @"    WHERE roInner.dokTworzId = ro.dokTworzId And roInner.dokTworzRokId = ro.dokTworzRokId " +
                 @"    AND roInner.zapisTworzIdDlaRozliczen = ro.zapisTworzIdDlaRozliczen " +
                 @"    AND roInner.korekta = 0" +
                 $@"    AND roInner.data = cast('{periodStart:yyyyMMdd}' as smallDateTime)" +
                 @"    GROUP BY roInner.dokTworzRokId, roInner.dokTworzId, roInner.zapisTworzIdDlaRozliczen) AS kwotaTworz " +
                 @"FROM fk.rozliczeniaMiedzyokr ro JOIN fk.dokumenty d ON ro.dokTworzId = d.id AND ro.dokTworzRokId = d.rokId " +
                 @"JOIN " + tableName + " rtt " +
                 @"ON ro.dokTworzId = rtt.dokTworzId AND ro.dokTworzRokId = rtt.dokTworzRokId AND ro.zapisTworzIdDlaRozliczen = rtt.zapisTworzIdDlaRozliczen" +
                 $@"    WHERE ro.korekta = 0 AND ro.data = cast('{periodStart:yyyyMMdd}' as smallDateTime)"+
                 @"    AND ro.dokRozliczId IS NULL /*AND dokRozliczRokId IS NULL AND zapisRozliczIdDlaRozliczen IS NULL */ " +
                 @"ORDER BY ro.dokTworzRokId, ro.dokTworzId, ro.zapisTworzIdDlaRozliczen";
            return sql;
        }

        /// <summary>
        /// The result is true whenever any record is Automatic, whether or not OnDemand records are
        /// present too, and false for an empty list.
        /// </summary>
        private bool HasAdditionalAutomaticRecords(List<RMK_BillingPlanInstallmentAdditionalAccountDbo> additional)
        {
            if (additional.Any(x => x.InstallmentAdditionalAccountType == InstallmentAdditionalAccountType.Automatic))
            {
                if (additional.Any(x => x.InstallmentAdditionalAccountType == InstallmentAdditionalAccountType.OnDemand))
                {
                    return true;
                }
            }

            if (additional.Any(x => x.InstallmentAdditionalAccountType == InstallmentAdditionalAccountType.Automatic))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes one position as two rows: a due row at rozbicie 0 and a have row at rozbicie 1.
        /// stronaTworz decides which row gets the creation account and kwotaTworz: with HaveSide
        /// the due row takes it, with DueSide the have row does. The other row takes the settlement
        /// account and kwotaRozlicz. For any other value both rows take the settlement account and
        /// 0 is returned. Otherwise the creation row's idDlaRozliczen is returned.
        /// </summary>
        private int NewPosition(
            int syntTworz,
            int poz1Tworz,
            int poz2Tworz,
            int poz3Tworz,
            int poz4Tworz,
            int poz5Tworz,
            int syntRozlicz,
            int poz1Rozlicz,
            int poz2Rozlicz,
            int poz3Rozlicz,
            int poz4Rozlicz,
            int poz5Rozlicz,
            double kwotaRozlicz,
            double kwotaTworz,
            string opis,
            ref MXDokFKForte.PDokument dok,
            int stronaTworz,
            int pozycja,
            bool hasAdditionalAutomaticRecords,
            IReadOnlyCollection<RmkItem> dimensionedItems)
        {
            // The assignments below fill the record that Insert has just added.
            dok.Zapis.Insert();

            dok.Zapis[@"strona"] = Consts.DueSide;
            dok.Zapis[@"pozycja"] = pozycja;
            dok.Zapis[@"rozbicie"] = 0;

            // Stays 0 unless one of the two rows is written on the creation account.
            int idDlaRozliczen = 0;
            // The regex matches a "4" followed by two digits and nothing else, so 400 matches and
            // 1400 or 4000 don't.
            bool is4xxSettlementAccount = Consts.Is4xxAccountNumber(syntRozlicz.ToString());
            // A creation record on the have side puts its account on this due row.
            if (stronaTworz == Consts.HaveSide)
            {
                dok.Zapis[@"synt"] = syntTworz;
                dok.Zapis[@"poz1"] = poz1Tworz;
                dok.Zapis[@"poz2"] = poz2Tworz;
                dok.Zapis[@"poz3"] = poz3Tworz;
                dok.Zapis[@"poz4"] = poz4Tworz;
                dok.Zapis[@"poz5"] = poz5Tworz;
                dok.Zapis[@"kwota"] = kwotaTworz;
                dok.Zapis[@"opis"] = opis;
                dok.Zapis[@"typopisu"] = 1;

                // Read back after the fields are set; the final update writes it as
                // zapisRozliczIdDlaRozliczen.
                idDlaRozliczen = Convert.ToInt32(dok.Zapis[@"idDlaRozliczen"]);

                // Dimensions for this row are matched at division 0, this account and side 0.
                AddDivisions(ref dok, GetRmkItem(dimensionedItems, 0, syntTworz, poz1Tworz, poz2Tworz, poz3Tworz, poz4Tworz, poz5Tworz, 0));
            }
            else
            {
                dok.Zapis[@"synt"] = syntRozlicz;
                // The parallel-record mark is set only when the settlement synthetic account is a
                // 4xx number and the group has automatic extra accounts.
                if (is4xxSettlementAccount && hasAdditionalAutomaticRecords)
                {
                    dok.Zapis[@"zapisRownolegly"] = Consts.ParallelAutomaticCreationRecordId;
                }

                dok.Zapis[@"poz1"] = poz1Rozlicz;
                dok.Zapis[@"poz2"] = poz2Rozlicz;
                dok.Zapis[@"poz3"] = poz3Rozlicz;
                dok.Zapis[@"poz4"] = poz4Rozlicz;
                dok.Zapis[@"poz5"] = poz5Rozlicz;

                dok.Zapis[@"kwota"] = kwotaRozlicz;
                dok.Zapis[@"opis"] = opis;
                dok.Zapis[@"typopisu"] = 1;

                AddDivisions(ref dok, GetRmkItem(dimensionedItems, 0, syntRozlicz, poz1Rozlicz, poz2Rozlicz, poz3Rozlicz, poz4Rozlicz, poz5Rozlicz, 0));
            }

            // Second row of the position, always on the have side at rozbicie 1.
            dok.Zapis.Insert();
            dok.Zapis[@"strona"] = Consts.HaveSide;
            dok.Zapis[@"pozycja"] = pozycja;
            dok.Zapis[@"rozbicie"] = 1;

            if (stronaTworz != Consts.DueSide)
            {
                dok.Zapis[@"synt"] = syntRozlicz;
                if (is4xxSettlementAccount && hasAdditionalAutomaticRecords)
                {
                    dok.Zapis[@"zapisRownolegly"] = Consts.ParallelAutomaticCreationRecordId;
                }

                dok.Zapis[@"poz1"] = poz1Rozlicz;
                dok.Zapis[@"poz2"] = poz2Rozlicz;
                dok.Zapis[@"poz3"] = poz3Rozlicz;
                dok.Zapis[@"poz4"] = poz4Rozlicz;
                dok.Zapis[@"poz5"] = poz5Rozlicz;

                dok.Zapis[@"kwota"] = kwotaRozlicz;
                dok.Zapis[@"opis"] = opis;
                dok.Zapis[@"typopisu"] = 1;

                // Dimensions for this row are matched at division 1 and side 1.
                AddDivisions(ref dok, GetRmkItem(dimensionedItems, 1, syntRozlicz, poz1Rozlicz, poz2Rozlicz, poz3Rozlicz, poz4Rozlicz, poz5Rozlicz, 1));
            }
            else
            {
                dok.Zapis[@"synt"] = syntTworz;
                dok.Zapis[@"poz1"] = poz1Tworz;
                dok.Zapis[@"poz2"] = poz2Tworz;
                dok.Zapis[@"poz3"] = poz3Tworz;
                dok.Zapis[@"poz4"] = poz4Tworz;
                dok.Zapis[@"poz5"] = poz5Tworz;
                dok.Zapis[@"kwota"] = kwotaTworz;
                dok.Zapis[@"opis"] = opis;
                dok.Zapis[@"typopisu"] = 1;

                idDlaRozliczen = Convert.ToInt32(dok.Zapis[@"idDlaRozliczen"]);

                AddDivisions(ref dok, GetRmkItem(dimensionedItems, 1, syntTworz, poz1Tworz, poz2Tworz, poz3Tworz, poz4Tworz, poz5Tworz, 1));
            }

            return idDlaRozliczen;
        }

        /// <summary>
        /// Fixed codes for document sides, parallel-record marks and error types, written to or
        /// read from the document object.
        /// </summary>
        private static class Consts
        {
            public const int DueSide = 0;

            public const int HaveSide = 1;

            public const int ParallelOnDemandRecordId = 33;

            public const int ParallelAutomaticRecordId = 1;

            public const int ParallelAutomaticCreationRecordId = 6;

            /// <summary>
            /// Type codes that CheckErrors uses to sort entries; an entry of any other type is
            /// dropped.
            /// </summary>
            public const int DocErrorTypeError = 2;

            public const int DocErrorTypeWarning = 1;

            public static bool Is4xxAccountNumber(string number)
            {
                Regex rx = new Regex("^4\\d{2}$");
                return rx.IsMatch(number);
            }
        }

        /// <summary>
        /// Writes all extra-account positions after the main ones: automatic records first, then
        /// on-demand ones. Each set is paired only with dimensioned items of the matching kind.
        /// posNr starts as the last main position number and is advanced by each two-sided record.
        /// The number reached after both passes is returned.
        /// </summary>
        private int NewAdditionalPositions(
            List<RMK_BillingPlanInstallmentAdditionalAccountDbo> additional,
            ref MXDokFKForte.PDokument dok,
            int posNr, IReadOnlyCollection<RmkItem> dimensionedItems)
        {
            var automaticRecords = additional.Where(x => x.InstallmentAdditionalAccountType == InstallmentAdditionalAccountType.Automatic).ToList();
            var onDemandRecords = additional.Where(x => x.InstallmentAdditionalAccountType == InstallmentAdditionalAccountType.OnDemand).ToList();

            //FIRST ADD AUTOMATIC
            posNr = SetAdditionalPositions(dok, posNr, automaticRecords, dimensionedItems.Where(x => x.Kind == RmkItemKind.Automatic).ToList());

            //NEXT ON DEMAND
            posNr = SetAdditionalPositions(dok, posNr, onDemandRecords, dimensionedItems.Where(x => x.Kind == RmkItemKind.OnDemand).ToList());

            return posNr;
        }

        /// <summary>
        /// Record order matters. A record without DivisionSide opens a new position with a due row
        /// at rozbicie 0 and a have row at rozbicie 1, and each following sided record adds one row
        /// to that position with the next rozbicie. For example, records [two-sided, Due, Have]
        /// give position posNr+1 with rows at 0, 1, 2 and 3. A sided record with no two-sided
        /// record before it goes under posNr as passed in.
        /// </summary>
        private int SetAdditionalPositions(
            MXDokFKForte.PDokument dok,
            int posNr,
            IReadOnlyCollection<RMK_BillingPlanInstallmentAdditionalAccountDbo> additionalRecords,
            IReadOnlyCollection<RmkItem> dimensionedItems)
        {
            var rozbicie = 0; //additional records arne't parent record
            // Items are grouped by parent key, so each record reaches only the items of its own
            // plan or document record.
            var rmkItemsLookup = dimensionedItems.ToLookup(x => x.ParentId);

            foreach (var record in additionalRecords)
            {
                if (!record.DivisionSide.HasValue)
                {
                    rozbicie = 0; //both sides 
                }

                // A record with a plan guid uses the guid key. Otherwise all three document fields
                // must have values, or Value throws InvalidOperationException.
                var rmkKey = record.BillingPlanId.HasValue
                    ? new RmkPlanGuid(record.BillingPlanId.Value)
                    : (RmkPlanId)new RmkPlanDocumentId(record.dokTworzRokId.Value, record.dokTworzId.Value, record.zapisTworzIdDlaRozliczen.Value);

                var rmkItemsForBilling = rmkItemsLookup[rmkKey].ToArray();

                if (!record.DivisionSide.HasValue)
                {
                    posNr++;
                    //DUE
                    dok.Zapis.Insert();
                    dok.Zapis[@"strona"] = Consts.DueSide;
                    dok.Zapis[@"pozycja"] = posNr;
                    dok.Zapis[@"rozbicie"] = 0;
                    // The parallel mark depends only on the record type, not on the account.
                    dok.Zapis[@"zapisRownolegly"] = record.InstallmentAdditionalAccountType == InstallmentAdditionalAccountType.OnDemand ? Consts.ParallelOnDemandRecordId : Consts.ParallelAutomaticRecordId;
                    // The account text is parsed into numeric levels, which are spread over synt
                    // and poz1 to poz5.
                    var dueAccountNumbers = new DocumentAccount(record.DueAccount).CheckForInvalidAccountThenParse().ToList();
                    var dueAccount =
                        GetAccountFromList(dueAccountNumbers);
                    dok.Zapis[@"synt"] = dueAccount.Item1;
                    dok.Zapis[@"poz1"] = dueAccount.Item2;
                    dok.Zapis[@"poz2"] = dueAccount.Item3;
                    dok.Zapis[@"poz3"] = dueAccount.Item4;
                    dok.Zapis[@"poz4"] = dueAccount.Item5;
                    dok.Zapis[@"poz5"] = dueAccount.Item6;
                    dok.Zapis[@"kwota"] = record.DueCost;
                    dok.Zapis[@"opis"] = record.Description;
                    dok.Zapis[@"typopisu"] = 1;

                    // Dimensions for the due row are matched at division 0 and side 0.
                    AddDivisions(ref dok, GetRmkItem(rmkItemsForBilling, 0, dueAccount.Item1, dueAccount.Item2, dueAccount.Item3, dueAccount.Item4, dueAccount.Item5, dueAccount.Item6, 0));

                    //HAVE
                    dok.Zapis.Insert();
                    dok.Zapis[@"strona"] = Consts.HaveSide;
                    dok.Zapis[@"pozycja"] = posNr;
                    dok.Zapis[@"rozbicie"] = 1;
                    dok.Zapis[@"zapisRownolegly"] = record.InstallmentAdditionalAccountType == InstallmentAdditionalAccountType.OnDemand ? Consts.ParallelOnDemandRecordId : Consts.ParallelAutomaticRecordId;
                    var haveAccountNumbers = new DocumentAccount(record.HavAccount).CheckForInvalidAccountThenParse().ToList();
                    var haveAccount =
                        GetAccountFromList(haveAccountNumbers);
                    dok.Zapis[@"synt"] = haveAccount.Item1;
                    dok.Zapis[@"poz1"] = haveAccount.Item2;
                    dok.Zapis[@"poz2"] = haveAccount.Item3;
                    dok.Zapis[@"poz3"] = haveAccount.Item4;
                    dok.Zapis[@"poz4"] = haveAccount.Item5;
                    dok.Zapis[@"poz5"] = haveAccount.Item6;
                    dok.Zapis[@"kwota"] = record.HaveCost;
                    dok.Zapis[@"opis"] = record.Description;
                    dok.Zapis[@"typopisu"] = 1;

                    AddDivisions(ref dok, GetRmkItem(rmkItemsForBilling, 1, haveAccount.Item1, haveAccount.Item2, haveAccount.Item3, haveAccount.Item4, haveAccount.Item5, haveAccount.Item6, 1));

                    // Later sided records continue the numbering from 1, so the first of them gets
                    // 2.
                    rozbicie = 1;
                }
                else
                {
                    // A sided record writes one row under the current posNr with the next
                    // rozbicie, and its dimensions are matched at that rozbicie.
                    if (record.DivisionSide == DocumentSideEnum.Due)
                    {
                        rozbicie++;
                        //DUE
                        dok.Zapis.Insert();
                        dok.Zapis[@"strona"] = Consts.DueSide;
                        dok.Zapis[@"pozycja"] = posNr;
                        dok.Zapis[@"rozbicie"] = rozbicie;
                        dok.Zapis[@"zapisRownolegly"] = record.InstallmentAdditionalAccountType == InstallmentAdditionalAccountType.OnDemand ? Consts.ParallelOnDemandRecordId : Consts.ParallelAutomaticRecordId;
                        var dueAccountNumbers = new DocumentAccount(record.DueAccount).CheckForInvalidAccountThenParse().ToList();
                        var dueAccount =
                            GetAccountFromList(dueAccountNumbers);
                        dok.Zapis[@"synt"] = dueAccount.Item1;
                        dok.Zapis[@"poz1"] = dueAccount.Item2;
                        dok.Zapis[@"poz2"] = dueAccount.Item3;
                        dok.Zapis[@"poz3"] = dueAccount.Item4;
                        dok.Zapis[@"poz4"] = dueAccount.Item5;
                        dok.Zapis[@"poz5"] = dueAccount.Item6;
                        dok.Zapis[@"kwota"] = record.DueCost;
                        dok.Zapis[@"opis"] = record.Description;
                        dok.Zapis[@"typopisu"] = 1;

                        AddDivisions(ref dok, GetRmkItem(rmkItemsForBilling, rozbicie, dueAccount.Item1, dueAccount.Item2, dueAccount.Item3, dueAccount.Item4, dueAccount.Item5, dueAccount.Item6, 0));
                    }

                    if (record.DivisionSide == DocumentSideEnum.Have)
                    {
                        rozbicie++;
                        //HAVE
                        dok.Zapis.Insert();
                        dok.Zapis[@"strona"] = Consts.HaveSide;
                        dok.Zapis[@"pozycja"] = posNr;
                        dok.Zapis[@"rozbicie"] = rozbicie;
                        dok.Zapis[@"zapisRownolegly"] = record.InstallmentAdditionalAccountType == InstallmentAdditionalAccountType.OnDemand ? Consts.ParallelOnDemandRecordId : Consts.ParallelAutomaticRecordId;
                        var haveAccountNumbers = new DocumentAccount(record.HavAccount).CheckForInvalidAccountThenParse().ToList();
                        var haveAccount =
                            GetAccountFromList(haveAccountNumbers);
                        dok.Zapis[@"synt"] = haveAccount.Item1;
                        dok.Zapis[@"poz1"] = haveAccount.Item2;
                        dok.Zapis[@"poz2"] = haveAccount.Item3;
                        dok.Zapis[@"poz3"] = haveAccount.Item4;
                        dok.Zapis[@"poz4"] = haveAccount.Item5;
                        dok.Zapis[@"poz5"] = haveAccount.Item6;
                        dok.Zapis[@"kwota"] = record.HaveCost;
                        dok.Zapis[@"opis"] = record.Description;
                        dok.Zapis[@"typopisu"] = 1;

                        AddDivisions(ref dok, GetRmkItem(rmkItemsForBilling, rozbicie, haveAccount.Item1, haveAccount.Item2, haveAccount.Item3, haveAccount.Item4, haveAccount.Item5, haveAccount.Item6, 1));
                    }
                }
            }

            return posNr;
        }

        /// <summary>
        /// Turns a list of account levels into six values, filling missing trailing levels with 0:
        /// [400, 2, 7] gives (400, 2, 7, 0, 0, 0). The list must hold at least one entry, or
        /// list[0] throws.
        /// </summary>
        private Tuple<int, int, int, int, int, int> GetAccountFromList(IList<int> list)
        {
            var s1 = list[0];
            var s2 = list.Count >= 2 ? list[1] : 0;
            var s3 = list.Count >= 3 ? list[2] : 0;
            var s4 = list.Count >= 4 ? list[3] : 0;
            var s5 = list.Count >= 5 ? list[4] : 0;
            var s6 = list.Count == 6 ? list[5] : 0;

            return new Tuple<int, int, int, int, int, int>(s1, s2, s3, s4, s5, s6);
        }

        /// <summary>
        /// Writes one extra row of an existing position on the given side with the settlement
        /// account. The same 4xx rule as NewPosition sets the parallel mark, and dimensions are
        /// matched at this rozbicie and side. Returns the row's idDlaRozliczen.
        /// </summary>
        private int NewDivision(
            int syntRozlicz,
            int poz1Rozlicz,
            int poz2Rozlicz,
            int poz3Rozlicz,
            int poz4Rozlicz,
            int poz5Rozlicz,
            double kwotaRozlicz,
            string opis,
            ref MXDokFKForte.PDokument dok,
            int pozycja,
            int rozbicie,
            int strona,
            bool hasAdditionalAutomaticRecords,
            IReadOnlyCollection<RmkItem> dimensionedItems = null)
        {
            dok.Zapis.Insert();
            var is4xxSettlementAccount = Consts.Is4xxAccountNumber(syntRozlicz.ToString());

            dok.Zapis[@"pozycja"] = pozycja;
            dok.Zapis[@"rozbicie"] = rozbicie;
            dok.Zapis[@"kwota"] = kwotaRozlicz;
            dok.Zapis[@"strona"] = strona;
            dok.Zapis[@"synt"] = syntRozlicz;
            if (is4xxSettlementAccount && hasAdditionalAutomaticRecords)
            {
                dok.Zapis[@"zapisRownolegly"] = Consts.ParallelAutomaticCreationRecordId;
            }

            dok.Zapis[@"poz1"] = poz1Rozlicz;
            dok.Zapis[@"poz2"] = poz2Rozlicz;
            dok.Zapis[@"poz3"] = poz3Rozlicz;
            dok.Zapis[@"poz4"] = poz4Rozlicz;
            dok.Zapis[@"poz5"] = poz5Rozlicz;
            dok.Zapis[@"opis"] = opis;
            dok.Zapis[@"typopisu"] = 1;
            var idDlaRozliczen = Convert.ToInt32(dok.Zapis[@"idDlaRozliczen"]);

            AddDivisions(ref dok, GetRmkItem(dimensionedItems, rozbicie, syntRozlicz, poz1Rozlicz, poz2Rozlicz, poz3Rozlicz, poz4Rozlicz, poz5Rozlicz, strona));

            return idDlaRozliczen;
        }

        /// <summary>
        /// Fills the header and saves the document. The document, period and operation dates are
        /// periodEnd capped at the posting date: a month ending on day 31 with a posting date of
        /// day 20 in that month gets day 20. Returns Negative when the error service refuses after
        /// validation, DocumentSaveToDatabaseError when Insert returns 0 or less, and Positive
        /// otherwise.
        /// </summary>
        private BillBillingPlanResult UpdateDocument(
            ref MXDokFKForte.PDokument dok,
            double kwota,
            DateTime dataDok,
            string nazwaDok,
            string trescDok,
            string dokTworz,
            string kontoTworz,
            DocumentDefinitionDTO selectedDocumentType)
        {
            // A null shortcut or name is written as empty text.
            dok[@"skrot"] = selectedDocumentType.DocumentShortcut ?? "";
            dok[@"nazwa"] = nazwaDok ?? "";
            dok[@"tresc"] = @"Rozliczenia Raty RMK";
            var posintingDate = dateProvider.GetCurrentPostingDate();
            dok[@"datawpr"] = posintingDate;
            dok[@"datadok"] = dataDok > posintingDate ? posintingDate : dataDok;
            dok[@"dataokr"] = dataDok > posintingDate ? posintingDate : dataDok;
            dok[@"dataOper"] = dataDok > posintingDate ? posintingDate : dataDok;
            dok[@"kwota"] = kwota;

            MXDokFKForte.DocErrors errors = new MXDokFKForte.DocErrors();
            // Validate runs before the insert so that the error service can stop the save.
            dok.Validate();
            if (!CheckErrors(errors, @"Kontrola poprawności dokumentu"))
            {
                return BillBillingPlanResult.Negative;
            }

            if (dok.Insert() <= 0)
            {
                // The errors are still reported, but the save failure is returned whatever the
                // service answers.
                CheckErrors(errors, @"Błąd zapisu dokumentu do bazy FK");
                return BillBillingPlanResult.DocumentSaveToDatabaseError;
            }

            return BillBillingPlanResult.Positive;
        }

        /// <summary>
        /// Sorts the entries by type into errors and warnings and lets checkErrorsService decide.
        /// The returned flag says whether saving may go on.
        /// </summary>
        private bool CheckErrors(MXDokFKForte.DocErrors errors, string title)
        {
            var errorsList = new List<string>();
            var warningsList = new List<string>();
            for (var i = 0; i < errors.Count(); i++)
            {
                if (errors.Type(i) == Consts.DocErrorTypeError)
                {
                    errorsList.Add(errors[i]);
                }
                else if (errors.Type(i) == Consts.DocErrorTypeWarning)
                {
                    warningsList.Add(errors[i]);
                }
            }

            return checkErrorsService.AllowContinue(errorsList, warningsList, title);
        }

        /// <summary>
        /// Adds one dimension row to the current record for each division of the matched item, with
        /// its amount, division type and percent. Dimension symbols fill WYMIAR01, WYMIAR02 and so
        /// on in the order the item lists them, so three dimensions fill WYMIAR01 to WYMIAR03. A
        /// null or empty item adds nothing.
        /// </summary>
        private void AddDivisions(ref MXDokFKForte.PDokument dok, RmkItem dimensionedItem)
        {
            if (dimensionedItem != null && !dimensionedItem.IsEmpty())
            {
                foreach (var rmkItemDivision in dimensionedItem.Divisions)
                {
                    dok.Zapis.Wymiar.Insert();
                    dok.Zapis.Wymiar[@"kwota"] = Convert.ToDouble(rmkItemDivision.Amount);
                    dok.Zapis.Wymiar[@"podzial"] = rmkItemDivision.DivisionType;
                    dok.Zapis.Wymiar[@"procent"] = rmkItemDivision.DivisionPercent;

                    var wymiarNumber = 1;

                    foreach (var dimensionValuePair in rmkItemDivision.Dimensions)
                    {
                        dok.Zapis.Wymiar[$"WYMIAR{wymiarNumber:00}"] = dimensionValuePair.Value.Symbol;
                        wymiarNumber++;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the dimensioned item for one row by division number, all six account levels and
        /// side. It returns null when the collection is null or empty or when nothing matches, and
        /// the first match when several do.
        /// </summary>
        private static RmkItem GetRmkItem(
            IReadOnlyCollection<RmkItem> items,
            int division,
            int synt,
            int a1,
            int a2,
            int a3,
            int a4,
            int a5,
            int side)
        {
            if (items == null || !items.Any())
            {
                return null;
            }

            return items.FirstOrDefault(x =>
                x.PositionDivision == division &&
                x.Synt == synt &&
                x.A1 == a1 &&
                x.A2 == a2 &&
                x.A3 == a3 &&
                x.A4 == a4 &&
                x.A5 == a5 &&
                (int)x.Side == side);
        }
    }
}
