namespace PrilaDex.FK.Api.BusinessLayer.Models
{
    /// <summary>
    /// How far a plan's items are dimensioned.
    /// </summary>
    public enum BillingPlanDimensioningStatus : byte
    {
        NoDimensions = 0,
        RequiredDimensionsNotSet = 1,
        Dimensioned = 2
    }
}
