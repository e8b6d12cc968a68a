using System;
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.BillingPlanDomainModel;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.Interfaces.Enums;

namespace PrilaDex.FK.Api.Interfaces.Repositories.BillingPlanDal
{
    /// <summary>
    /// Bills a month's instalments of billing plans into one document.
    /// </summary>
    public interface IBillBillingPlanRepository
    {
        BillBillingPlanResult BillInstallmentPeriod(List<BillingPlanId> billingPlanIds, DateTime installmentPeriod, string billingName, DocumentDefinitionDTO selectedDocumentType);
    }
}
