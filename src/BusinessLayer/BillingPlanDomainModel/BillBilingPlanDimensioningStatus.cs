namespace PrilaDex.FK.Api.BusinessLayer.BillingPlanDomainModel
{
    /// <summary>
    /// Whether a plan has dimensioned items, and whether all of them have their required
    /// dimensions set.
    /// </summary>
    public class BillBilingPlanDimensioningStatus
    {
        public bool areRequiredDimensionsSet { get; set; }

        public bool areDimensions { get; set; }
    }
}
