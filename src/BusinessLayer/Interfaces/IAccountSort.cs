namespace PrilaDex.FK.Api.BusinessLayer.Interfaces
{
    /// <summary>
    /// Position numbers of an account: Sort0 is the synthetic account, Sort1 to Sort5 the analytic
    /// levels (0 where a level is not used).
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
