/*
 * Names the register types None, Sale and Purchase; None is 0, the default.
 */
namespace PrilaDex.FK.Api.BusinessLayer.Enums
{
    public enum RegisterType
    {
        None,
        Sale,
        Purchase
    }
}
