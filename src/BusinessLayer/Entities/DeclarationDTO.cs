/*
 * Holds a declaration's numeric Id and its unique name string, nothing more.
 */
namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Declaration (FK.Declarations).
    /// </summary>
    public class DeclarationDTO
    {
        public int Id { get; set; }
        public string UniqueDeclarationName { get; set; }
    }
}
