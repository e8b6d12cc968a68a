// Stand-in for the maker's JPK module (PrilaDex.JPK.ApplicationLayer.Domain): a filled-in
// declaration as the JPK export reads it.
using System;

namespace PrilaDex.JPK.ApplicationLayer.Domain
{
    /// <summary>
    /// A filled-in declaration (FK.DEKLZES row): its id, type, period and JPK GUID.
    /// </summary>
    public class Declaration
    {
        public int Id { get; set; }
        public int Type { get; set; }
        public DateTime? Period { get; set; }
        public Guid? JpkGuid { get; set; }
    }
}
