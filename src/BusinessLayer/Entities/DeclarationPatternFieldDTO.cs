namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// A field of a declaration pattern (FK.POLADEKL row).
    /// </summary>
    public class DeclarationPatternFieldDTO
    {
        public int Id { get; set; }
        public int DeclarationPatternId { get; set; }
        public int Number { get; set; }
        public short Type { get; set; }
        public int Attribute { get; set; }
        public string Macro { get; set; }
        public string ExtendedProperties { get; set; }
    }
}
