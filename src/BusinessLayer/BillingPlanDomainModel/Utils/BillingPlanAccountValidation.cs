namespace PrilaDex.FK.Api.BusinessLayer.BillingPlanDomainModel.Utils
{
    /// <summary>
    /// Checks of the accounts a plan books to.
    /// </summary>
    public static class BillingPlanAccountValidation
    {
        /// <summary>
        /// The accounts of the sides the item books must be valid numbers: the due account unless
        /// it books only the have side, the have account unless it books only the due side.
        /// </summary>
        /// <exception cref="BusinessException">An account booked is not a valid number.</exception>
        public static void ValidateAccount(BillingPlanInstallmentPeriodAdditionalItem additionalItem)
        {
            if (additionalItem.DivisionSide != DocumentSideEnum.Have)
            {
                new DocumentAccount(additionalItem.DueAccount).CheckForInvalidAccountThenParse();
            }

            if (additionalItem.DivisionSide != DocumentSideEnum.Due)
            {
                new DocumentAccount(additionalItem.HavAccount).CheckForInvalidAccountThenParse();
            }
        }
    }
}
