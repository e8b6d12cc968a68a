/*
 * Adds only the Listek bool to the RokId and six int fields inherited from DbAccount.
 */
namespace PrilaDex.FK.Api.DAL.Entities
{
    public class UniqueValidRecordAccountNumber : DbAccount
    {
        public bool Listek  { get; set; }
    }
}
