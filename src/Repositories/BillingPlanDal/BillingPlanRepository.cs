/*
 * Persists billing plans and their installment rows and reads them back. Each plan is keyed either
 * by a creation document (parent document id, year id and record id) or, when it has an empty
 * creation document, by a Guid. The key picks both the row type T and the columns that filters
 * match on. Writes turn a plan snapshot into period-item rows, correction rows and
 * additional-account rows, and save them through one RmkDbContext. Reads load the same rows,
 * rebuild the domain plan and add its corrections afterwards. Deletion, confirmation and the
 * can-delete check run stored procedures, and dimension queries go to DimensioningRmkService.
 */
using PrilaDex.Dimensioning.Services;
using PrilaDex.Dimensioning.Services.Generic;
using PrilaDex.FK.Api.BusinessLayer.BillingPlanDomainModel;
using PrilaDex.FK.Api.BusinessLayer.BillingPlanDomainModel.Utils;
using PrilaDex.FK.Api.BusinessLayer.Extensions;
using PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO;
using PrilaDex.FK.Api.Interfaces.Models;
using PrilaDex.FK.Api.Interfaces.Repositories.BillingPlanDal;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;


namespace PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal
{
	/// <summary>
	/// Repository over RmkDbContext. Each public method opens its own context, so there is no state
	/// shared between calls.
	/// </summary>
	public class BillingPlanRepository : IBillingPlanRepository
	{
        /// <summary>
        /// Builds the additional-account rows once, then writes them with the plan rows through the
        /// generic Create&lt;T&gt;. The two complementary checks make exactly one branch run:
        /// document-backed plans go to BillingPlanInstallmentPeriodItemDbo, and plans with an empty
        /// creation document go to the WithoutCreationDocument row type.
        /// </summary>
        public void Create(BillingPlan billingPlan)
        {
            var bpSnapshot = billingPlan.GetSimpleSnapshot();
            // Validation happens in this call, so an invalid additional account throws before
            // anything is added to a context.
            List<RMK_BillingPlanInstallmentAdditionalAccountDbo> additionalAcocunts = MapToAdditionalAccountsDbos(bpSnapshot);

			if (!billingPlan.BillingPlanId.IsBillingPlanWithEmptyCreationDocument)
			{
				Create<BillingPlanInstallmentPeriodItemDbo>(bpSnapshot, additionalAcocunts);
			}

			if (billingPlan.BillingPlanId.IsBillingPlanWithEmptyCreationDocument)
			{
				Create<RMK_BillingPlanInstallmentPeriodItemWithoutCreationDocumentDbo>(bpSnapshot, additionalAcocunts);
			}
		}

		/// <summary>
		/// Flattens every period's automatic and on-demand additional accounts into rows stamped
		/// with the period's MonthAndYear. In the result, all automatic rows come first, then all
		/// on-demand rows, in period order. Reading them back splits them by
		/// InstallmentAdditionalAccountType and PeriodMonthAndYear, so this order is not needed
		/// when they are restored.
		/// </summary>
		private List<RMK_BillingPlanInstallmentAdditionalAccountDbo> MapToAdditionalAccountsDbos(BillingPlan.SimpleBillingPlanSnapshot billingPlanSnapshot)
		{
			List<RMK_BillingPlanInstallmentAdditionalAccountDbo> additionalAccountDbos = new List<RMK_BillingPlanInstallmentAdditionalAccountDbo>();
			List<RMK_BillingPlanInstallmentAdditionalAccountDbo> automaticDbos = new List<RMK_BillingPlanInstallmentAdditionalAccountDbo>();
			List<RMK_BillingPlanInstallmentAdditionalAccountDbo> onDemandDbos = new List<RMK_BillingPlanInstallmentAdditionalAccountDbo>();

			// This flag decides which key columns a row carries. With an empty creation document,
			// only BillingPlanId is set and the three document columns are null. Otherwise
			// BillingPlanId is null and the document columns hold the plan's key. Update and Get
			// filter on the same columns.
			var isEmptyBillingPlanCreationDocument = billingPlanSnapshot.BillingPlanCreationDocument.IsEmptyCreationDocument;
			var billingPlanId = billingPlanSnapshot.BillingPlanBillingPlanId.Id;
			var billingPlanParentDocumentId = billingPlanSnapshot.BillingPlanBillingPlanId.ParentDocumentId;
			var billingPlanRecordDocumentId = billingPlanSnapshot.BillingPlanBillingPlanId.RecordDocumentId;
			var billingPlanParentDocumentYearId = billingPlanSnapshot.BillingPlanBillingPlanId.ParentDocumentYearId;

			foreach (var period in billingPlanSnapshot.InstallmentPeriods)
			{
				var date = period.MonthAndYear;

				foreach (var automaticAdditionalAccount in period.AutomaticAdditionalAccounts)
				{
					// Each account is validated before it is mapped. The first failure ends the
					// whole mapping.
					BillingPlanAccountValidation.ValidateAccount(automaticAdditionalAccount);

					RMK_BillingPlanInstallmentAdditionalAccountDbo automaticDbo = new RMK_BillingPlanInstallmentAdditionalAccountDbo
					{
						PeriodMonthAndYear = date,
						
						BillingPlanId = !isEmptyBillingPlanCreationDocument ? (Guid?)null : billingPlanId,
						
						dokTworzId = !isEmptyBillingPlanCreationDocument ? billingPlanParentDocumentId : (int?)null,

						zapisTworzIdDlaRozliczen = !isEmptyBillingPlanCreationDocument ? billingPlanRecordDocumentId : (int?)null,
						
						dokTworzRokId = !isEmptyBillingPlanCreationDocument ? billingPlanParentDocumentYearId : (short?)null,
						
						DueCost = (double)automaticAdditionalAccount.DueCost,
						DueAccount = automaticAdditionalAccount.DueAccount,
						HaveCost = (double)automaticAdditionalAccount.HaveCost,
						HavAccount = automaticAdditionalAccount.HavAccount,
						DivisionSide = automaticAdditionalAccount.DivisionSide,
						InstallmentAdditionalAccountType = InstallmentAdditionalAccountType.Automatic
					};
					// Costs are converted from decimal to double for storage.
					// BuildBillingPlanInstallmentPeriods converts them back to decimal.
					automaticDbos.Add(automaticDbo);
				}

				foreach (var onDemandAdditionalAccount in period.OnDemandAdditionalAccounts)
				{
					// On-demand accounts get the same key and validation rules as automatic ones.
					// Only the InstallmentAdditionalAccountType differs.
					BillingPlanAccountValidation.ValidateAccount(onDemandAdditionalAccount);

					RMK_BillingPlanInstallmentAdditionalAccountDbo onDemandDbo = new RMK_BillingPlanInstallmentAdditionalAccountDbo
					{
						PeriodMonthAndYear = date,

						BillingPlanId = !isEmptyBillingPlanCreationDocument ? (Guid?)null : billingPlanId,

						dokTworzId = !isEmptyBillingPlanCreationDocument ? billingPlanParentDocumentId : (int?)null,

						zapisTworzIdDlaRozliczen = !isEmptyBillingPlanCreationDocument ? billingPlanRecordDocumentId : (int?)null,

						dokTworzRokId = !isEmptyBillingPlanCreationDocument ? billingPlanParentDocumentYearId : (short?)null,

						DueCost = (double)onDemandAdditionalAccount.DueCost,
						DueAccount = onDemandAdditionalAccount.DueAccount,
						HaveCost = (double)onDemandAdditionalAccount.HaveCost,
						HavAccount = onDemandAdditionalAccount.HavAccount,
						DivisionSide = onDemandAdditionalAccount.DivisionSide,
						InstallmentAdditionalAccountType = InstallmentAdditionalAccountType.OnDemand
					};
					onDemandDbos.Add(onDemandDbo);
				}
			}

			// Concatenation order: automatic rows first, then on-demand rows.
			additionalAccountDbos.AddRange(automaticDbos);
			additionalAccountDbos.AddRange(onDemandDbos);

			return additionalAccountDbos;
		}

		/// <summary>
		/// Maps regular installment rows and correction rows to type T. It adds them, together with
		/// the additional-account rows, to one context and commits everything with a single
		/// SaveChanges call.
		/// </summary>
		private void Create<T>(BillingPlan.SimpleBillingPlanSnapshot billingPlanSnapshot,
			List<RMK_BillingPlanInstallmentAdditionalAccountDbo> additionalAcocunts) where T : BillingPlanInstallmentPeriodItemBase, new()
		{
			// ToList gives a mutable list, so the correction rows can be appended to the same
			// batch.
			var billingPlanPeriodItems = MapToBillingPlanInstallmentPeriodItemDbos<T>(billingPlanSnapshot).ToList();
			var billingPlanCorrectionPeriodItems = MapToBillingPlanCorrectionInstallmentPeriodItemDbos<T>(billingPlanSnapshot);
			billingPlanPeriodItems.AddRange(billingPlanCorrectionPeriodItems);

			// Nothing is written before SaveChanges. If any mapping step throws, it does so before
			// the context is created, and no rows reach the database.
			using (var ctx = new RmkDbContext())
			{
				ctx.Set<T>().AddRange(billingPlanPeriodItems);
				ctx.BillingPlanInstallmentAdditionalAccountDbos.AddRange(additionalAcocunts);
				ctx.SaveChanges();
			}
		}

		/// <summary>
		/// Chooses the row type from the plan's key. Additional-account rows are built here, before
		/// the update, so validation errors surface before any context is opened.
		/// </summary>
		public void UpdateBillingPlan(BillingPlan billingPlan)
		{
			var billingPlanSnapshot = billingPlan.GetSimpleSnapshot();
			var additionalAcocunts = MapToAdditionalAccountsDbos(billingPlanSnapshot);

			if (!billingPlan.BillingPlanId.IsBillingPlanWithEmptyCreationDocument)
			{
				UpdateBillingPlan<BillingPlanInstallmentPeriodItemDbo>(billingPlanSnapshot, additionalAcocunts);
				// The return keeps the document-backed case from also running the
				// empty-creation-document update.
				return;
			}
			UpdateBillingPlan<RMK_BillingPlanInstallmentPeriodItemWithoutCreationDocumentDbo>(billingPlanSnapshot, additionalAcocunts);
		}

		/// <summary>
		/// Replaces a plan's stored rows while keeping rows that are already settled. It deletes
		/// unsettled non-correction rows and all correction rows, then inserts the freshly mapped
		/// unsettled items and all corrections. The additional-account rows are replaced wholesale.
		/// Everything is committed with one SaveChanges.
		/// </summary>
		private void UpdateBillingPlan<T>(BillingPlan.SimpleBillingPlanSnapshot billingPlanSnapshot, List<RMK_BillingPlanInstallmentAdditionalAccountDbo> additionalAcocunts)
			where T : BillingPlanInstallmentPeriodItemBase, new()
		{
			using (var ctx = new RmkDbContext())
			{
				var isBillingPlanWithEmptyCreationDocument = billingPlanSnapshot.BillingPlanBillingPlanId.IsBillingPlanWithEmptyCreationDocument;

				var billingPlanId = billingPlanSnapshot.BillingPlanBillingPlanId;
				// Only items with no settlement document (dokRozliczId null) are re-inserted.
				// Settled rows are neither removed nor re-added, so they keep their stored values
				// even if the snapshot changed them.
				var billingPlanPeriodItems = MapToBillingPlanInstallmentPeriodItemDbos<T>(billingPlanSnapshot).Where(x => !x.dokRozliczId.HasValue).ToList();
				var billingPlanCorrectionPeriodItems = MapToBillingPlanCorrectionInstallmentPeriodItemDbos<T>(billingPlanSnapshot);


				// The key filter depends on the plan kind: BillingPlanId for plans with an empty
				// creation document, and the dokTworzId/zapisTworzIdDlaRozliczen/dokTworzRokId
				// triple otherwise. The filter also keeps out corrections and settled rows, so it
				// deletes exactly the set that the insert above replaces.
				var billingPlanPeriodItemsToRemove = isBillingPlanWithEmptyCreationDocument ? ctx.Set<T>().Where(x => x.BillingPlanId == billingPlanId.Id && !x.korekta && !x.dokRozliczId.HasValue).ToList() : 
																							  ctx.Set<T>().Where(x => x.dokTworzId == billingPlanId.ParentDocumentId &&
                                                                                                                      x.zapisTworzIdDlaRozliczen == billingPlanId.RecordDocumentId &&
                                                                                                                      x.dokTworzRokId == billingPlanId.ParentDocumentYearId && !x.korekta &&
                                                                                                                      !x.dokRozliczId.HasValue).ToList();
				// Correction rows are removed whether or not they are settled. The snapshot's
				// corrections are then inserted again in full.
				var correctionDocumentPeriodItemsToRemove = isBillingPlanWithEmptyCreationDocument ? ctx.Set<T>().Where(x => x.BillingPlanId == billingPlanId.Id && x.korekta).ToList() :
																					ctx.Set<T>().Where(x => x.dokTworzId == billingPlanId.ParentDocumentId &&
																										   x.zapisTworzIdDlaRozliczen == billingPlanId.RecordDocumentId &&
																										   x.dokTworzRokId == billingPlanId.ParentDocumentYearId && x.korekta).ToList();

				// Removals and additions are only tracked here. The database sees them together
				// when SaveChanges runs.
				ctx.Set<T>().RemoveRange(billingPlanPeriodItemsToRemove);
				ctx.Set<T>().RemoveRange(correctionDocumentPeriodItemsToRemove);
				ctx.Set<T>().AddRange(billingPlanPeriodItems);
				ctx.Set<T>().AddRange(billingPlanCorrectionPeriodItems);

				// Additional accounts are matched with the same key columns that
				// MapToAdditionalAccountsDbos fills for the plan kind.
				if (isBillingPlanWithEmptyCreationDocument)
				{
					var additionalAccountsToRemove = ctx.BillingPlanInstallmentAdditionalAccountDbos.Where(x => x.BillingPlanId == billingPlanSnapshot.BillingPlanBillingPlanId.Id);
					ctx.BillingPlanInstallmentAdditionalAccountDbos.RemoveRange(additionalAccountsToRemove);
					ctx.BillingPlanInstallmentAdditionalAccountDbos.AddRange(additionalAcocunts);
				}
				else
				{
					var additionalAccountsToRemove = ctx.BillingPlanInstallmentAdditionalAccountDbos.Where(x => x.dokTworzId == billingPlanSnapshot.BillingPlanBillingPlanId.ParentDocumentId &&
																											   x.dokTworzRokId == billingPlanSnapshot.BillingPlanBillingPlanId.ParentDocumentYearId &&
																											   x.zapisTworzIdDlaRozliczen == billingPlanSnapshot.BillingPlanBillingPlanId.RecordDocumentId);
					ctx.BillingPlanInstallmentAdditionalAccountDbos.RemoveRange(additionalAccountsToRemove);
					ctx.BillingPlanInstallmentAdditionalAccountDbos.AddRange(additionalAcocunts);
				}

				ctx.SaveChanges();
			}
		}

		/// <summary>
		/// Produces one T row per installment period item. Each row carries the creation document's
		/// key, side, account and state from GetParams, plus its own period date, value,
		/// description, settlement document and settlement account. The result is materialised with
		/// ToList, so account parsing errors are raised while mapping.
		/// </summary>
		private IEnumerable<T> MapToBillingPlanInstallmentPeriodItemDbos<T>(BillingPlan.SimpleBillingPlanSnapshot billingPlanSnapshot)
			where T : BillingPlanInstallmentPeriodItemBase, new()
		{
            (int dokTworzId, short dokTworzRokId, int zapisTworzIdDlaRozliczen, short strona, int zapisTworzSynt, int zapisTworzPoz1, int zapisTworzPoz2,
                int zapisTworzPoz3, int zapisTworzPoz4, int zapisTworzPoz5, byte stan) = GetParams(billingPlanSnapshot);
			byte dokTworzBufor = 1;

			return billingPlanSnapshot.InstallmentPeriods.Select(x => new { x, date = x.MonthAndYear })
				.Select(a => new { a.x, a.date, billingDocument = a.x.InstallmentPeriodBillingDocument })
				.SelectMany(a => a.x.BillingPlanInstallmentPeriodItems, (a, y) => new { a.date, a.billingDocument, y })
				.Select(a => new { a.date, a.billingDocument, a.y, positionSettledRecords = a.y.Account.CheckForInvalidAccountThenParse().ToList() })
				.Select(a =>
				{
					// Each row repeats the plan's header (id, cost, date without time,
					// description). For plans with an empty creation document, Get reads the
					// header back from the first row.
					var planDocumentDbo = new T();

					planDocumentDbo.BillingPlanId = billingPlanSnapshot.BillingPlanBillingPlanId.Id;
					planDocumentDbo.BillingPlanCost = (double)billingPlanSnapshot.BillingPlanCreationDocument.Cost.Amount;
					planDocumentDbo.BillingPlanDate = billingPlanSnapshot.BillingPlanCreationDocument.MonthAndYear.Value.ToDateWithoutTime();
					planDocumentDbo.BillingPlanDescription = billingPlanSnapshot.BillingPlanCreationDocument.Description;

					planDocumentDbo.dokTworzId = dokTworzId;
					planDocumentDbo.dokTworzRokId = dokTworzRokId;
					planDocumentDbo.zapisTworzIdDlaRozliczen = zapisTworzIdDlaRozliczen;
					// dokTworzBufor is always 1 for these rows. Correction rows also set it to 1.
					planDocumentDbo.dokTworzBufor = dokTworzBufor;

					planDocumentDbo.strona = strona;

					planDocumentDbo.zapisTworzSynt = zapisTworzSynt;
					planDocumentDbo.zapisTworzPoz1 = zapisTworzPoz1;
					planDocumentDbo.zapisTworzPoz2 = zapisTworzPoz2;
					planDocumentDbo.zapisTworzPoz3 = zapisTworzPoz3;
					planDocumentDbo.zapisTworzPoz4 = zapisTworzPoz4;
					planDocumentDbo.zapisTworzPoz5 = zapisTworzPoz5;

					planDocumentDbo.data = a.date;
					planDocumentDbo.kwota = (double)a.y.Value;
					// A null or empty description is stored as an empty string.
					planDocumentDbo.tresc = string.IsNullOrEmpty(a.y.Description) ? string.Empty : a.y.Description;

					// The three settlement columns are filled only when the period's billing
					// document exists. Otherwise they stay null, and UpdateBillingPlan<T> treats
					// such rows as unsettled.
					planDocumentDbo.dokRozliczId = a.billingDocument.Exists ? (int?)a.billingDocument.DocumentId : null;
					planDocumentDbo.dokRozliczRokId = a.billingDocument.Exists ? (short?)a.billingDocument.DocumentYearId : null;
					planDocumentDbo.zapisRozliczIdDlaRozliczen = a.billingDocument.Exists ? (int?)a.billingDocument.DocumentRecordId : null;
					planDocumentDbo.dokRozliczBufor = (byte)0;

					// The parsed account list must contain at least one segment for index 0.
					// Missing segments become 0. For example, segments [201, 3] give Synt 201,
					// Poz1 3 and Poz2 to Poz5 0. The sixth segment is used only when the count is
					// exactly six.
					planDocumentDbo.zapisRozliczSynt = a.positionSettledRecords[0];
					planDocumentDbo.zapisRozliczPoz1 = a.positionSettledRecords.Count >= 2 ? a.positionSettledRecords[1] : 0;
					planDocumentDbo.zapisRozliczPoz2 = a.positionSettledRecords.Count >= 3 ? a.positionSettledRecords[2] : 0;
					planDocumentDbo.zapisRozliczPoz3 = a.positionSettledRecords.Count >= 4 ? a.positionSettledRecords[3] : 0;
					planDocumentDbo.zapisRozliczPoz4 = a.positionSettledRecords.Count >= 5 ? a.positionSettledRecords[4] : 0;
					planDocumentDbo.zapisRozliczPoz5 = a.positionSettledRecords.Count == 6 ? a.positionSettledRecords[5] : 0;

					// korekta=false marks this as a regular installment row. Update and Get use
					// the flag to separate these rows from corrections.
					planDocumentDbo.korekta = false;

					planDocumentDbo.stan = stan;

					planDocumentDbo.uwagi = null;

					return planDocumentDbo;
				}).ToList();
		}

		/// <summary>
		/// Maps each correction document to a T row with korekta=true. The creation-document
		/// columns come from GetParams, as for regular rows. The settlement columns and account
		/// come from the correction document itself.
		/// </summary>
		private IEnumerable<T> MapToBillingPlanCorrectionInstallmentPeriodItemDbos<T>(BillingPlan.SimpleBillingPlanSnapshot billingPlanSnapshot) 
			where T : BillingPlanInstallmentPeriodItemBase, new()
		{
            (int dokTworzId, short dokTworzRokId, int zapisTworzIdDlaRozliczen, short strona, int zapisTworzSynt, int zapisTworzPoz1, int zapisTworzPoz2, 
                int zapisTworzPoz3, int zapisTworzPoz4, int zapisTworzPoz5, byte stan) = GetParams(billingPlanSnapshot);

			return billingPlanSnapshot.CorrectionDocuments.Select(x => new { x, date = x.MonthAndYear })
				.Select(a => new { a.x, a.date, positionSettledRecords = a.x.DocumentAccount.CheckForInvalidAccountThenParse().ToList() })
				.Select(a =>
				{
					var planDocumentDbo = new T();

					planDocumentDbo.BillingPlanId = billingPlanSnapshot.BillingPlanBillingPlanId.Id;
					planDocumentDbo.BillingPlanCost = (double)billingPlanSnapshot.BillingPlanCreationDocument.Cost.Amount;
					planDocumentDbo.BillingPlanDate = billingPlanSnapshot.BillingPlanCreationDocument.MonthAndYear.Value.ToDateWithoutTime();
					planDocumentDbo.BillingPlanDescription = billingPlanSnapshot.BillingPlanCreationDocument.Description;

					planDocumentDbo.dokTworzId = dokTworzId;
					planDocumentDbo.dokTworzRokId = dokTworzRokId;
					planDocumentDbo.zapisTworzIdDlaRozliczen = zapisTworzIdDlaRozliczen;
					planDocumentDbo.dokTworzBufor = 1;

					planDocumentDbo.strona = strona;

					planDocumentDbo.zapisTworzSynt = zapisTworzSynt;
					planDocumentDbo.zapisTworzPoz1 = zapisTworzPoz1;
					planDocumentDbo.zapisTworzPoz2 = zapisTworzPoz2;
					planDocumentDbo.zapisTworzPoz3 = zapisTworzPoz3;
					planDocumentDbo.zapisTworzPoz4 = zapisTworzPoz4;
					planDocumentDbo.zapisTworzPoz5 = zapisTworzPoz5;

					// The correction's MonthAndYear is read through .Value, so a correction
					// without a date throws here.
					planDocumentDbo.data = a.date.Value;
					planDocumentDbo.kwota = (double)a.x.Cost.Amount;
					planDocumentDbo.tresc = a.x.Description;

					// The settlement id, year and record come from the correction. Because they
					// are always written, MapToBillingPlanCorrectionDocuments can safely
					// dereference them with .Value when reading back.
					planDocumentDbo.dokRozliczId = a.x.ParentDocumentId;
					planDocumentDbo.dokRozliczRokId = a.x.DocumentYearId;
					planDocumentDbo.zapisRozliczIdDlaRozliczen = a.x.DocumentRecordId;

					// Unlike regular rows, which store 0, correction rows leave dokRozliczBufor
					// null.
					planDocumentDbo.dokRozliczBufor = null;

					planDocumentDbo.zapisRozliczSynt = a.positionSettledRecords[0];
					planDocumentDbo.zapisRozliczPoz1 = a.positionSettledRecords.Count >= 2 ? a.positionSettledRecords[1] : 0;
					planDocumentDbo.zapisRozliczPoz2 = a.positionSettledRecords.Count >= 3 ? a.positionSettledRecords[2] : 0;
					planDocumentDbo.zapisRozliczPoz3 = a.positionSettledRecords.Count >= 4 ? a.positionSettledRecords[3] : 0;
					planDocumentDbo.zapisRozliczPoz4 = a.positionSettledRecords.Count >= 5 ? a.positionSettledRecords[4] : 0;
					planDocumentDbo.zapisRozliczPoz5 = a.positionSettledRecords.Count == 6 ? a.positionSettledRecords[5] : 0;

					planDocumentDbo.korekta = true;

					planDocumentDbo.stan = stan;

					planDocumentDbo.uwagi = null;

					return planDocumentDbo;
				}).ToList();
		}

		/// <summary>
		/// Collects the columns shared by every row of a plan. The creation document's key goes in
		/// unchanged. The side becomes 1 for Debit and 0 for anything else. The account is split
		/// into up to six integer segments, with absent ones set to 0. stan is 1 when the plan is
		/// confirmed, otherwise 0.
		/// </summary>
		private static (int dokTworzId, short dokTworzRokId, int zapisTworzIdDlaRozliczen, short strona, int zapisTworzSynt, int zapisTworzPoz1,
			int zapisTworzPoz2, int zapisTworzPoz3, int zapisTworzPoz4, int zapisTworzPoz5, byte stan) GetParams(BillingPlan.SimpleBillingPlanSnapshot billingPlanSnapshot)
		{
			var dokTworzId = billingPlanSnapshot.BillingPlanCreationDocument.ParentDocumentId;
			var dokTworzRokId = billingPlanSnapshot.BillingPlanCreationDocument.DocumentYearId;
			var zapisTworzIdDlaRozliczen = billingPlanSnapshot.BillingPlanCreationDocument.DocumentRecordId;
			var strona = (short)(billingPlanSnapshot.BillingPlanCreationDocument.DocumentSide.DocumentSideValue == DocumentSideEnum.Debit ? 1 : 0);

			// The creation document account must parse to at least one segment, otherwise the
			// index 0 access below fails.
			var creationDocumentAccount = billingPlanSnapshot.BillingPlanCreationDocument.DocumentAccount.CheckForInvalidAccountThenParse().ToList();
			var zapisTworzSynt = creationDocumentAccount[0];
			var zapisTworzPoz1 = creationDocumentAccount.Count >= 2 ? creationDocumentAccount[1] : 0;
			var zapisTworzPoz2 = creationDocumentAccount.Count >= 3 ? creationDocumentAccount[2] : 0;
			var zapisTworzPoz3 = creationDocumentAccount.Count >= 4 ? creationDocumentAccount[3] : 0;
			var zapisTworzPoz4 = creationDocumentAccount.Count >= 5 ? creationDocumentAccount[4] : 0;
			var zapisTworzPoz5 = creationDocumentAccount.Count == 6 ? creationDocumentAccount[5] : 0;

			var stan = (byte)(billingPlanSnapshot.IsConfirmed ? 1 : 0);
			return (dokTworzId, dokTworzRokId, zapisTworzIdDlaRozliczen, strona, zapisTworzSynt, zapisTworzPoz1, zapisTworzPoz2, zapisTworzPoz3, zapisTworzPoz4, zapisTworzPoz5, stan);
		}

		/// <summary>
		/// Sets the stored state to 1 for each plan in the sequence.
		/// </summary>
		public void Confirm(IEnumerable<BillingPlanId> billingPlanIds)
		{
			SetBillingPlansState(billingPlanIds, true);
		}

		/// <summary>
		/// Sets the stored state to 0 for each plan, which is the reverse of Confirm.
		/// </summary>
		public void Unlock(IEnumerable<BillingPlanId> billingPlanIds)
		{
			SetBillingPlansState(billingPlanIds, false);
		}

		public bool CanDeleteBillingPlan(BillingPlanId billingPlanId)
		{
			bool canBeDeleted = false;
			using (var ctx = new RmkDbContext())
			{
                // A single output parameter object is created up front and passed to whichever
                // procedure the branch runs.
                SqlParameter statusParameter = new SqlParameter("@statusRozlicz", SqlDbType.Int);
				statusParameter.Direction = ParameterDirection.Output;

                if(!billingPlanId.IsBillingPlanWithEmptyCreationDocument)
                {
                    const string sqlQuery = "exec FK.RMK_CanDeleteBillingPlan @dokTworzId, @dokTworzRokId,@zapisTworzIdDlaRozliczen, @statusRozlicz OUT";
                    ctx.Database.ExecuteSqlCommand(sqlQuery,
                        new SqlParameter("@dokTworzId", billingPlanId.ParentDocumentId),
                        new SqlParameter("@dokTworzRokId", billingPlanId.ParentDocumentYearId),
                        new SqlParameter("@zapisTworzIdDlaRozliczen", billingPlanId.RecordDocumentId),
                        statusParameter);

                    // The output value is cast straight to int, so the procedure must assign it. A
                    // DBNull value would make the cast throw.
                    canBeDeleted = (int)statusParameter.Value != 0;
                }
                else
                {
                    // Plans with an empty creation document are identified only by their Guid.
                    const string sqlQuery = "exec FK.RMK_CanDeleteBillingPlanWithoutDocument @billingPlanId, @statusRozlicz OUT";
                    ctx.Database.ExecuteSqlCommand(sqlQuery,
                        new SqlParameter("@billingPlanId", billingPlanId.Id),
                        statusParameter);

                    canBeDeleted = (int)statusParameter.Value != 0;
                }
			}
			return canBeDeleted;
		}

		/// <summary>
		/// Deletion is done entirely by a stored procedure chosen by the plan kind. No entity rows
		/// are loaded or tracked here.
		/// </summary>
		public void Delete(BillingPlanId billingPlanId)
		{
			using (var ctx = new RmkDbContext())
			{
                if(!billingPlanId.IsBillingPlanWithEmptyCreationDocument)
                {
                    const string sqlQuery = "exec FK.RMK_DeleteBillingPlan @dokTworzId, @dokTworzRokId, @zapisTworzIdDlaRozliczen";

                    ctx.Database.ExecuteSqlCommand(sqlQuery,
                        new SqlParameter("@dokTworzId", billingPlanId.ParentDocumentId),
                        new SqlParameter("@dokTworzRokId", billingPlanId.ParentDocumentYearId),
                        new SqlParameter("@zapisTworzIdDlaRozliczen", billingPlanId.RecordDocumentId)
                        );
                }
                else
                {
                    const string sqlQuery = "exec FK.RMK_DeleteBillingPlanWithoutDocument @billingPlanId";

                    ctx.Database.ExecuteSqlCommand(sqlQuery,
                        new SqlParameter("@billingPlanId", billingPlanId.Id)
                        );
                }
			}
		}

		/// <summary>
		/// Runs one state-setting procedure per plan id over a single context. ExecuteSqlCommand
		/// runs each call immediately. If a later call fails, the earlier plans have already been
		/// updated.
		/// </summary>
		private void SetBillingPlansState(IEnumerable<BillingPlanId> billingPlanIds, bool isConfirmed)
		{
			using (var ctx = new RmkDbContext())
			{
				foreach (var planId in billingPlanIds)
				{
					// state is sent as a short: 1 for confirmed, 0 for unlocked.
					var state = (short)(isConfirmed ? 1 : 0);
                    if(!planId.IsBillingPlanWithEmptyCreationDocument)
                    {
                        const string sqlQuery = "exec FK.RMK_SetBillingPlanState @dokTworzId, @dokTworzRokId, @zapisTworzIdDlaRozliczen, @state";
                        ctx.Database.ExecuteSqlCommand(sqlQuery,
                            new SqlParameter("@dokTworzId", planId.ParentDocumentId),
                            new SqlParameter("@dokTworzRokId", planId.ParentDocumentYearId),
                            new SqlParameter("@zapisTworzIdDlaRozliczen", planId.RecordDocumentId),
                            new SqlParameter("@state", state));
                    }
                    else
                    {
                        const string sqlQuery = "exec FK.RMK_SetBillingPlanWithoutDocumentState @billingPlanId, @state";
                        ctx.Database.ExecuteSqlCommand(sqlQuery,
                            new SqlParameter("@billingPlanId", planId.Id),
                            new SqlParameter("@state", state));
                    }
				}
			}
		}

		/// <summary>
		/// Chooses the row type and key mode from the id, then rebuilds the plan through
		/// Get&lt;T&gt;.
		/// </summary>
		public BillingPlan Read(BillingPlanId billingPlanId)
		{
		    if(!billingPlanId.IsBillingPlanWithEmptyCreationDocument)
		        return Get<BillingPlanInstallmentPeriodItemDbo>(billingPlanId, false);

            return Get<RMK_BillingPlanInstallmentPeriodItemWithoutCreationDocumentDbo>(billingPlanId, true);
		}

		/// <summary>
		/// Loads every row of the plan, both regular and correction. It throws BusinessException
		/// when there are none. It takes the header from the preview query or from the first row,
		/// builds the plan from the non-correction rows and additional accounts, and then attaches
		/// the corrections.
		/// </summary>
		private BillingPlan Get<T>(BillingPlanId billingPlanId, bool isBillingPlanWithEmptyCreationDocument) where T : BillingPlanInstallmentPeriodItemBase, new()
		{
			using (var ctx = new RmkDbContext())
			{
				// Rows are matched by BillingPlanId for plans with an empty creation document, and
				// by the creation-document triple otherwise. These are the same columns the write
				// paths fill.
				var planPeriodItemsDbos = isBillingPlanWithEmptyCreationDocument ? ctx.Set<T>().Where(x => x.BillingPlanId == billingPlanId.Id).ToList() :
																				   ctx.Set<T>().Where(x => x.dokTworzId == billingPlanId.ParentDocumentId &&
                                                                                                       x.zapisTworzIdDlaRozliczen == billingPlanId.RecordDocumentId &&
                                                                                                       x.dokTworzRokId == billingPlanId.ParentDocumentYearId).ToList();

				if (!planPeriodItemsDbos.Any())
				{
					throw new BusinessException();
				}

				// The preview query runs for both plan kinds, built by formatting the document key
				// into the SqlResources text. Its first row is read only for document-backed
				// plans, and those must return at least one row.
				var billingPlanPreviewDbos = ctx.Database.SqlQuery<BillingPlanDataDbo>(string.Format(SqlResources.BillingPlanPreviewData, billingPlanId.ParentDocumentId, billingPlanId.ParentDocumentYearId, billingPlanId.RecordDocumentId)).ToList();

				// Document-backed plans take cost, date and description from the preview data.
				// Plans with an empty creation document take them from the header columns stored
				// on each row.
				var cost = isBillingPlanWithEmptyCreationDocument ? planPeriodItemsDbos[0].BillingPlanCost : billingPlanPreviewDbos[0].Amount;
                var date = isBillingPlanWithEmptyCreationDocument ? planPeriodItemsDbos[0].BillingPlanDate : billingPlanPreviewDbos[0].Date;
                var description = isBillingPlanWithEmptyCreationDocument ? planPeriodItemsDbos[0].BillingPlanDescription : billingPlanPreviewDbos[0].Description;

                List<RMK_BillingPlanInstallmentAdditionalAccountDbo> billingPlanInstallmentAdditionalAccounts = isBillingPlanWithEmptyCreationDocument 
                                                                                            ? ctx.BillingPlanInstallmentAdditionalAccountDbos.Where(x => x.BillingPlanId == billingPlanId.Id).ToList()
																					        : ctx.BillingPlanInstallmentAdditionalAccountDbos.Where(x => x.dokTworzId == billingPlanId.ParentDocumentId &&
                                                                                                                                                                   x.zapisTworzIdDlaRozliczen == billingPlanId.RecordDocumentId &&
                                                                                                                                                                   x.dokTworzRokId == billingPlanId.ParentDocumentYearId).ToList();

                // Only non-correction rows go to MapToBillingPlan, which reads header data from
                // its first element. At least one regular row must therefore exist.
                var billingPlan = MapToBillingPlan(planPeriodItemsDbos.Where(x => !x.korekta).ToList(), 
                                                   cost, isBillingPlanWithEmptyCreationDocument, date, description, billingPlanInstallmentAdditionalAccounts);
				
                var correctionDocuments = MapToBillingPlanCorrectionDocuments(planPeriodItemsDbos.Where(x => x.korekta).ToList(), billingPlan);

                foreach (var correctionDocument in correctionDocuments)
				{
					// Corrections are attached after the plan is restored, through the method that
					// skips validation, with true as the second argument.
					billingPlan.AddAndSetValueOfCorrectionDocumentWithoutValidation(correctionDocument, true);
				}

				return billingPlan;
			}
		}

        /// <summary>
        /// Rebuilds the plan from the first regular row's shared columns: side, creation account,
        /// document key and stan. The installment periods are built from all the regular rows. The
        /// plan is created with an empty correction list and then marked as persisted.
        /// </summary>
        private BillingPlan MapToBillingPlan<T>(IList<T> billingPlanPeriodItems, double cost, bool isBillingPlanWithEmptyCreationDocument, DateTime documentDate,
            string description, List<RMK_BillingPlanInstallmentAdditionalAccountDbo> billingPlanInstallmentAdditionalAccounts) where T : BillingPlanInstallmentPeriodItemBase
		{
			// Stored side 1 maps back to Debit and any other value to Credit, which mirrors
			// GetParams.
			var strona = billingPlanPeriodItems[0].strona == 1 ? DocumentSideEnum.Debit : DocumentSideEnum.Credit;
			var documentAccount = new DocumentAccount(billingPlanPeriodItems[0].zapisTworzSynt, billingPlanPeriodItems[0].zapisTworzPoz1, billingPlanPeriodItems[0].zapisTworzPoz2, 
				billingPlanPeriodItems[0].zapisTworzPoz3, billingPlanPeriodItems[0].zapisTworzPoz4, billingPlanPeriodItems[0].zapisTworzPoz5);

			BillingPlanCreationDocument billingPlanDocument = null;
            if(!isBillingPlanWithEmptyCreationDocument)
            {
                billingPlanDocument = BillingPlanCreationDocument.New(billingPlanPeriodItems[0].dokTworzId,
                    billingPlanPeriodItems[0].zapisTworzIdDlaRozliczen,
                    billingPlanPeriodItems[0].dokTworzRokId,
                    new Money((decimal)cost, Currency.Zl),
                    new DocumentSide(strona),
                    documentAccount,
                    documentDate,
                    description,
                    false);
            }
            else
            {
                // Plans with an empty creation document get a creation document with zero ids and
                // the flag set to true. Their identity comes from the row's BillingPlanId instead.
                billingPlanDocument = BillingPlanCreationDocument.New(0, 0, 0,
                    new Money((decimal)cost, Currency.Zl),
                    new DocumentSide(strona),
                    documentAccount,
                    documentDate,
                    description,
                    true);
            }
			List<BillingPlanInstallmentPeriod> installmentPeriods = BuildBillingPlanInstallmentPeriods(billingPlanPeriodItems, billingPlanInstallmentAdditionalAccounts);

			BillingPlanId billingPlanId = !isBillingPlanWithEmptyCreationDocument 
										? BillingPlanId.ForBillingPlanWithCreationDocumentOfValue(billingPlanDocument.ParentDocumentId, billingPlanDocument.DocumentRecordId, billingPlanDocument.DocumentYearId)
										: BillingPlanId.ForBillingPlanWithEmptyCreationDocumentOfValueId(billingPlanPeriodItems[0].BillingPlanId);
			
            List<BillingPlanCorrectionDocument> correctionDocuments = new List<BillingPlanCorrectionDocument>();

			// Any non-zero stan means the plan is confirmed.
			bool isConfirmed = billingPlanPeriodItems[0].stan != 0;
			BillingPlan billingPlan = BillingPlan.RestoreFromSimpleBillingPlanSnapshot(new BillingPlan.SimpleBillingPlanSnapshot(billingPlanId, billingPlanDocument, correctionDocuments, installmentPeriods, isConfirmed));
			// SetAsPersisted marks the restored plan as already stored.
			billingPlan.SetAsPersisted();
			return billingPlan;
		}

        /// <summary>
        /// Groups rows by their period date, in order of first appearance, and builds one
        /// installment period per date. Each period gets its items and settlement document, plus
        /// the automatic and on-demand additional items whose PeriodMonthAndYear equals that date.
        /// </summary>
        private static List<BillingPlanInstallmentPeriod> BuildBillingPlanInstallmentPeriods<T>(IList<T> billingPlanPeriodItems,
            List<RMK_BillingPlanInstallmentAdditionalAccountDbo> billingPlanInstallmentAdditionalAccounts) where T : BillingPlanInstallmentPeriodItemBase
        {
            List<RMK_BillingPlanInstallmentAdditionalAccountDbo> automaticAdditonalAccounts = billingPlanInstallmentAdditionalAccounts
                .Where(x => x.InstallmentAdditionalAccountType == InstallmentAdditionalAccountType.Automatic).ToList();

            List<RMK_BillingPlanInstallmentAdditionalAccountDbo> onDemandAdditonalAccounts = billingPlanInstallmentAdditionalAccounts
                .Where(x => x.InstallmentAdditionalAccountType == InstallmentAdditionalAccountType.OnDemand).ToList();

            var installmentPeriods = new List<BillingPlanInstallmentPeriod>();

            foreach (var periodItem in billingPlanPeriodItems.GroupBy(x => x.data))
            {
                // The settlement document is taken from the first row of the group only. All items
                // of a period are expected to share it, as the write mapping gives them the
                // period's single billing document.
                var itemDbo = periodItem.FirstOrDefault();

                var billingDocumentId = itemDbo.dokRozliczId;
                var billingDocumentYearId = itemDbo.dokRozliczRokId;
                var parentId = itemDbo.zapisRozliczIdDlaRozliczen;

                var periodItems = periodItem.Select(x => new BillingPlanInstallmentPeriodItem(new DocumentAccount(x.zapisRozliczSynt,
                                                        x.zapisRozliczPoz1, x.zapisRozliczPoz2, x.zapisRozliczPoz3, x.zapisRozliczPoz4, x.zapisRozliczPoz5), (decimal)x.kwota, x.tresc))
                                                        .ToList();

                // Presence is decided by dokRozliczId alone. When it is set, the record and year
                // columns are dereferenced with .Value and must also be non-null.
                var billingDocument = billingDocumentId.HasValue ? InstallmentPeriodBillingDocument.OfValues(billingDocumentId.Value, parentId.Value, billingDocumentYearId.Value)
																 : InstallmentPeriodBillingDocument.CreateEmpty();

                // The additional-account lists are filtered anew for each period. Accounts whose
                // date matches no period are never attached.
                List<BillingPlanInstallmentPeriodAdditionalItem> automaticAdditonalItems = automaticAdditonalAccounts
                    .Where(x => x.PeriodMonthAndYear == periodItem.Key)
                    .Select(x => new BillingPlanInstallmentPeriodAdditionalItem((decimal)x.DueCost, x.DueAccount, (decimal)x.HaveCost, x.HavAccount, x.DivisionSide)).ToList();

                List<BillingPlanInstallmentPeriodAdditionalItem> onDemandAdditonalItems = onDemandAdditonalAccounts
                    .Where(x => x.PeriodMonthAndYear == periodItem.Key)
                    .Select(x => new BillingPlanInstallmentPeriodAdditionalItem((decimal)x.DueCost, x.DueAccount, (decimal)x.HaveCost, x.HavAccount, x.DivisionSide)).ToList();

                var result = BillingPlanInstallmentPeriod.RestoreFrom(periodItem.Key, periodItems, billingDocument, automaticAdditonalItems, onDemandAdditonalItems);
                installmentPeriods.Add(result);
            }

            return installmentPeriods;
        }

		/// <summary>
		/// Turns stored correction rows into correction documents. For an empty input it returns a
		/// new empty list.
		/// </summary>
		private IList<BillingPlanCorrectionDocument> MapToBillingPlanCorrectionDocuments<T>(IList<T> correctionDocuments, BillingPlan billingPlan) where T : BillingPlanInstallmentPeriodItemBase
		{
			var correctionBillingDocuments = new List<BillingPlanCorrectionDocument>();
			if (!correctionDocuments.Any())
			{
				return new List<BillingPlanCorrectionDocument>();
			}

			foreach (var document in correctionDocuments)
			{
				// The side is copied from the plan's creation document for every correction.
				var settlementAccount = new DocumentAccount(document.zapisRozliczSynt, document.zapisRozliczPoz1, document.zapisRozliczPoz2, document.zapisRozliczPoz3, document.zapisRozliczPoz4, document.zapisRozliczPoz5);
				// The settlement columns are dereferenced with .Value. Correction rows always
				// carry them, because the correction mapping writes them from the correction
				// document.
				var correctionDocument =
					BillingPlanCorrectionDocument.New(document.dokRozliczId.Value,
													  document.zapisRozliczIdDlaRozliczen.Value,
													  document.dokRozliczRokId.Value,
													  new Money((decimal)document.kwota, Currency.Zl),
													  new DocumentSide(billingPlan.BillingPlanCreationDocumentSide.DocumentSideValue),
													  settlementAccount,
													  document.data,
													  document.tresc);

				correctionBillingDocuments.Add(correctionDocument);
			}
			return correctionBillingDocuments;
		}

		/// <summary>
		/// Converts each plan id into the dimensioning service's plan key. The Guid form is used
		/// for plans with an empty creation document, and the document form otherwise, built from
		/// year, parent document and record ids in that order. It then fetches the items,
		/// optionally limited to one period date.
		/// </summary>
		public IEnumerable<RmkItem> ReadDimensionedItems(IEnumerable<BillingPlanId> planIds, DateTime? periodDate = null)
		{
			// A null planIds fails fast here, before the service is created.
			if (planIds == null) throw new ArgumentNullException(nameof(planIds));
			var thisDimensioningProvider = new DimensioningRmkService();
			return thisDimensioningProvider
				.GetItems(planIds.Select(x => x.IsBillingPlanWithEmptyCreationDocument ? (RmkPlanId)new RmkPlanGuid(x.Id) : 
                                                                                        new RmkPlanDocumentId(x.ParentDocumentYearId, x.ParentDocumentId, x.RecordDocumentId)).ToList(), periodDate).AsEnumerable();
		}

		/// <summary>
		/// Summarises dimensioning for one plan. areRequiredDimensionsSet starts true and turns
		/// false at the first item whose Divisions are not valid. areDimensions is true when at
		/// least one item comes back. With no items, the result is areRequiredDimensionsSet true
		/// and areDimensions false.
		/// </summary>
		public BillBilingPlanDimensioningStatus ReadDimensionsStatus(BillingPlanId planId, DateTime? periodDate = null)
		{
			var retrievedDimensionItems = ReadDimensionedItems(new[] { planId }, periodDate);
			var bilingPlanDimensioningStatus = new BillBilingPlanDimensioningStatus
			{
				areRequiredDimensionsSet = true
			};
			foreach (var rmkItem in retrievedDimensionItems)
			{
				if (!rmkItem.Divisions.IsValid)
				{
					bilingPlanDimensioningStatus.areRequiredDimensionsSet = false;
					break;
				}
			}

			// Count() enumerates the sequence again after the loop above.
			if (retrievedDimensionItems.Count() == 0)
			{
				bilingPlanDimensioningStatus.areDimensions = false;
			}
			else
			{
				bilingPlanDimensioningStatus.areDimensions = true;
			}

			return bilingPlanDimensioningStatus;
		}
	}
}
