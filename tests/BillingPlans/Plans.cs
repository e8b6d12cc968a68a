using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using PrilaDex.FK.Api.BusinessLayer.BillingPlanDomainModel;
using Xunit;

namespace PrilaDex.FK.Api.DAL.Tests.BillingPlans
{
    /// <summary>
    /// Billing plans built as the business layer builds them, and the check that a call went on to
    /// the database (which isn't there).
    /// </summary>
    public static class Plans
    {
        public static readonly DateTime March = new DateTime(2024, 3, 1);

        public static BillingPlanInstallmentPeriodAdditionalItem Additional(string due = "402-1", string have = "640", DocumentSideEnum? side = null)
        {
            return new BillingPlanInstallmentPeriodAdditionalItem(10m, due, 10m, have, side);
        }

        /// <summary>
        /// A plan of 300 on account 640-1, billed to itemAccount in March, with the given
        /// additional accounts; by its creation record (document 12, record 7, year 5) or, when
        /// withoutDocument, by a Guid.
        /// </summary>
        public static BillingPlan Plan(bool withoutDocument = false, string creationAccount = "640-1", string itemAccount = "402-1-3",
            BillingPlanInstallmentPeriodAdditionalItem automatic = null, BillingPlanInstallmentPeriodAdditionalItem onDemand = null)
        {
            var id = withoutDocument
                ? BillingPlanId.ForBillingPlanWithEmptyCreationDocumentOfValueId(Guid.NewGuid())
                : BillingPlanId.ForBillingPlanWithCreationDocumentOfValue(12, 7, 5);
            var creation = BillingPlanCreationDocument.New(id.ParentDocumentId, id.RecordDocumentId, id.ParentDocumentYearId, new Money(300m, Currency.Zl),
                new DocumentSide(DocumentSideEnum.Debit), new DocumentAccount(creationAccount), March, "Ubezpieczenie", withoutDocument);
            var period = BillingPlanInstallmentPeriod.RestoreFrom(March,
                new List<BillingPlanInstallmentPeriodItem> { new BillingPlanInstallmentPeriodItem(new DocumentAccount(itemAccount), 100m, "Rata") },
                InstallmentPeriodBillingDocument.CreateEmpty(),
                automatic == null ? new List<BillingPlanInstallmentPeriodAdditionalItem>() : new List<BillingPlanInstallmentPeriodAdditionalItem> { automatic },
                onDemand == null ? new List<BillingPlanInstallmentPeriodAdditionalItem>() : new List<BillingPlanInstallmentPeriodAdditionalItem> { onDemand });
            return BillingPlan.RestoreFromSimpleBillingPlanSnapshot(new BillingPlan.SimpleBillingPlanSnapshot(id, creation,
                new List<BillingPlanCorrectionDocument>(), new List<BillingPlanInstallmentPeriod> { period }, false));
        }

        /// <summary>The call got as far as the database: SQL Server isn't there to answer.</summary>
        public static void GoesToTheDatabase(Action call)
        {
            Assert.IsType<SqlException>(Record.Exception(call)?.GetBaseException());
        }
    }
}
