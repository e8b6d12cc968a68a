namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// An EDP entry that qualifies for a declaration field: its id, amount, declaration and source.
    /// </summary>
    public class EDPEntryBasicForDeclaration
    {
        public int Id { get; set; }
        public double Amount { get; set; }
        public int? DeclarationId { get; set; }
        public int Source { get; set; }
    }
}
