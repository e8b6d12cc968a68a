namespace PrilaDex.FK.Api.DAL.Helpers
{
    /// <summary>
    /// Okresla charakter strony na koncie np. BilansOtwarcia
    /// </summary>
    public enum BOORTypeEnum
    {
        /// <summary>
        /// Values start at 1, so default(BOORTypeEnum), which is 0, matches no member.
        /// </summary>
        BO = 1,
        OR = 2,
    }
}
