using System;
using System.Collections.Generic;
using PrilaDex.Dimensioning.Services;
using PrilaDex.FK.Api.BusinessLayer.BillingPlanDomainModel;

namespace PrilaDex.FK.Api.Interfaces.Repositories.BillingPlanDal
{
    /// <summary>
    /// Billing plans (RMK), with or without a creation document: create, update, confirm, unlock,
    /// read and delete them, and read their dimensioned items.
    /// </summary>
    public interface IBillingPlanRepository
    {
        void Create(BillingPlan billingPlan);

        void UpdateBillingPlan(BillingPlan billingPlan);

        void Confirm(IEnumerable<BillingPlanId> billingPlanIds);

        void Unlock(IEnumerable<BillingPlanId> billingPlanIds);

        bool CanDeleteBillingPlan(BillingPlanId billingPlanId);

        void Delete(BillingPlanId billingPlanId);

        BillingPlan Read(BillingPlanId billingPlanId);

        IEnumerable<RmkItem> ReadDimensionedItems(IEnumerable<BillingPlanId> planIds, DateTime? periodDate = null);

        BillBilingPlanDimensioningStatus ReadDimensionsStatus(BillingPlanId planId, DateTime? periodDate = null);
    }
}
