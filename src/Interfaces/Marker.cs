namespace PrilaDex.FK.Api.Interfaces
{
    /// <summary>
    /// A marker of contractors, registers, settlements or documents ([FK].[AMXTFK]).
    /// </summary>
    public class Marker
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Active { get; set; }
    }
}
