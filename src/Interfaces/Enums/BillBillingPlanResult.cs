namespace PrilaDex.FK.Api.Interfaces.Enums
{
    /// <summary>
    /// Outcome of billing a month of plans into a document.
    /// </summary>
    public enum BillBillingPlanResult
    {
        /// <summary>No plans were given.</summary>
        Nothing,
        /// <summary>The document was saved and the plans' rows marked with it.</summary>
        Positive,
        /// <summary>The document's errors or warnings were not accepted.</summary>
        Negative,
        /// <summary>Nothing of the month is left to bill.</summary>
        CloseMonth,
        /// <summary>The document could not be saved.</summary>
        DocumentSaveToDatabaseError
    }
}
