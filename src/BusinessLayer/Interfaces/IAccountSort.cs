namespace PrilaDex.FK.Api.BusinessLayer.Interfaces
{
    /// <summary>
    /// The position numbers of an account: Sort0 is the synthetic account, Sort1 to Sort5 its
    /// analytic levels (0 where the account ends).
    /// </summary>
    public interface IAccountSort
    {
        int Sort0 { get; }
        int Sort1 { get; }
        int Sort2 { get; }
        int Sort3 { get; }
        int Sort4 { get; }
        int Sort5 { get; }
    }
}
