using System;
using PrilaDex.FK.Api.BusinessLayer.Enums;

namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// A declaration pattern (FK.DEKL row): the form of a declaration type from its begin date.
    /// </summary>
    public class DeclarationPatternDTO
    {
        public int PatternId { get; set; }
        public DeclarationType DeclarationType { get; set; }
        public string Name { get; set; }
        public string Pattern { get; set; }
        public DateTime BeginDate { get; set; }
    }
}
