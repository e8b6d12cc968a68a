/*
 * An entity of Id, RokId, Super and Nazwa, all freely settable.
 */
namespace PrilaDex.FK.Api.DAL.Entities
{
    public class NazwaWzorcaLubZnacznika
    {
        public int Id { get; set; }
        public short RokId { get; set; }
        public int Super { get; set; }
        public string Nazwa { get; set; }
    }
}
