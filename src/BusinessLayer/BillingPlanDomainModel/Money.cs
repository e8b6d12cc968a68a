/*
 * Pairs a decimal amount with its currency, both fixed at construction; no arithmetic, rounding or
 * currency check happens here.
 */
namespace PrilaDex.FK.Api.BusinessLayer.BillingPlanDomainModel
{
    /// <summary>
    /// An amount in a currency.
    /// </summary>
    public class Money
    {
        public Money(decimal amount, Currency currency)
        {
            Amount = amount;
            Currency = currency;
        }

        public decimal Amount { get; }

        public Currency Currency { get; }
    }
}
