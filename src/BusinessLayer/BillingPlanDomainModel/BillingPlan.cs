using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.FK.Api.BusinessLayer.BillingPlanDomainModel
{
    /// <summary>
    /// Billing plan (RMK) of the bookkeeping.
    /// </summary>
    public class BillingPlan
    {
        /// <summary>
        /// Ids of the financial year's cost schemes (FROK.koszty) that keep costs both by type and
        /// by function, so that the plan books through the automatic accounts.
        /// </summary>
        public static readonly IReadOnlyCollection<short> CostSchemaIdsForAutomaticAccounts = new short[] { 2 };

        private readonly BillingPlanCreationDocument creationDocument;

        private readonly List<BillingPlanCorrectionDocument> correctionDocuments;

        private readonly List<BillingPlanInstallmentPeriod> installmentPeriods;

        private readonly bool isConfirmed;

        private BillingPlan(SimpleBillingPlanSnapshot snapshot)
        {
            BillingPlanId = snapshot.BillingPlanBillingPlanId;
            creationDocument = snapshot.BillingPlanCreationDocument;
            correctionDocuments = snapshot.CorrectionDocuments.ToList();
            installmentPeriods = snapshot.InstallmentPeriods.ToList();
            isConfirmed = snapshot.IsConfirmed;
        }

        public BillingPlanId BillingPlanId { get; }

        /// <summary>
        /// The side on which the creation document booked the cost; corrections take it over.
        /// </summary>
        public DocumentSide BillingPlanCreationDocumentSide => creationDocument.DocumentSide;

        /// <summary>
        /// True once the plan is known to be stored as it is (SetAsPersisted).
        /// </summary>
        public bool IsPersisted { get; private set; }

        /// <summary>
        /// The plan as a flat state: id, creation document, corrections, periods and confirmation.
        /// </summary>
        public SimpleBillingPlanSnapshot GetSimpleSnapshot()
        {
            return new SimpleBillingPlanSnapshot(BillingPlanId, creationDocument, correctionDocuments.ToList(), installmentPeriods.ToList(), isConfirmed);
        }

        /// <summary>
        /// Rebuilds a plan from its flat state, as read back from storage.
        /// </summary>
        public static BillingPlan RestoreFromSimpleBillingPlanSnapshot(SimpleBillingPlanSnapshot snapshot)
        {
            return new BillingPlan(snapshot);
        }

        public void SetAsPersisted()
        {
            IsPersisted = true;
        }

        /// <summary>
        /// Adds a correction document as it is, without checking it against the plan's periods. A
        /// correction that is not stored yet leaves the plan not persisted.
        /// </summary>
        public void AddAndSetValueOfCorrectionDocumentWithoutValidation(BillingPlanCorrectionDocument correctionDocument, bool isPersisted)
        {
            correctionDocuments.Add(correctionDocument);
            IsPersisted = IsPersisted && isPersisted;
        }

        /// <summary>
        /// The flat state of a plan.
        /// </summary>
        public class SimpleBillingPlanSnapshot
        {
            public SimpleBillingPlanSnapshot(
                BillingPlanId billingPlanId,
                BillingPlanCreationDocument billingPlanCreationDocument,
                List<BillingPlanCorrectionDocument> correctionDocuments,
                List<BillingPlanInstallmentPeriod> installmentPeriods,
                bool isConfirmed)
            {
                BillingPlanBillingPlanId = billingPlanId;
                BillingPlanCreationDocument = billingPlanCreationDocument;
                CorrectionDocuments = correctionDocuments;
                InstallmentPeriods = installmentPeriods;
                IsConfirmed = isConfirmed;
            }

            public BillingPlanId BillingPlanBillingPlanId { get; }

            public BillingPlanCreationDocument BillingPlanCreationDocument { get; }

            public IReadOnlyList<BillingPlanCorrectionDocument> CorrectionDocuments { get; }

            public IReadOnlyList<BillingPlanInstallmentPeriod> InstallmentPeriods { get; }

            public bool IsConfirmed { get; }
        }
    }
}
