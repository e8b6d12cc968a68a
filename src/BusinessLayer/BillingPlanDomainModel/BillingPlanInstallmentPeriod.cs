/*
 * One month of a plan, put together only by RestoreFrom from parts that are already loaded; it
 * holds its items, billing document and additional accounts and has no behaviour of its own.
 * Nothing here checks the accounts; BillingPlanAccountValidation.ValidateAccount does that
 * separately for additional items.
 */
using System;
using System.Collections.Generic;

namespace PrilaDex.FK.Api.BusinessLayer.BillingPlanDomainModel
{
    /// <summary>
    /// One month of a plan: its instalment items, the document that billed it (if any) and the
    /// additional accounts booked automatically or on demand with it.
    /// </summary>
    public class BillingPlanInstallmentPeriod
    {
        /// <summary>
        /// The lists are kept as passed, not copied, so later changes the caller makes to them show
        /// through the read-only views.
        /// </summary>
        private BillingPlanInstallmentPeriod(DateTime monthAndYear, List<BillingPlanInstallmentPeriodItem> items, InstallmentPeriodBillingDocument billingDocument,
            List<BillingPlanInstallmentPeriodAdditionalItem> automaticAdditionalAccounts, List<BillingPlanInstallmentPeriodAdditionalItem> onDemandAdditionalAccounts)
        {
            // No null checks are made: a null list or billing document stays null and fails only
            // where it is read.
            MonthAndYear = monthAndYear;
            BillingPlanInstallmentPeriodItems = items;
            InstallmentPeriodBillingDocument = billingDocument;
            AutomaticAdditionalAccounts = automaticAdditionalAccounts;
            OnDemandAdditionalAccounts = onDemandAdditionalAccounts;
        }

        public DateTime MonthAndYear { get; }

        public IReadOnlyList<BillingPlanInstallmentPeriodItem> BillingPlanInstallmentPeriodItems { get; }

        public InstallmentPeriodBillingDocument InstallmentPeriodBillingDocument { get; }

        public IReadOnlyList<BillingPlanInstallmentPeriodAdditionalItem> AutomaticAdditionalAccounts { get; }

        public IReadOnlyList<BillingPlanInstallmentPeriodAdditionalItem> OnDemandAdditionalAccounts { get; }

        /// <summary>
        /// Rebuilds a period without validating anything; it is the only way to create one, because
        /// the constructor is private.
        /// </summary>
        public static BillingPlanInstallmentPeriod RestoreFrom(DateTime monthAndYear, List<BillingPlanInstallmentPeriodItem> items, InstallmentPeriodBillingDocument billingDocument,
            List<BillingPlanInstallmentPeriodAdditionalItem> automaticAdditionalAccounts, List<BillingPlanInstallmentPeriodAdditionalItem> onDemandAdditionalAccounts)
        {
            return new BillingPlanInstallmentPeriod(monthAndYear, items, billingDocument, automaticAdditionalAccounts, onDemandAdditionalAccounts);
        }
    }
}
