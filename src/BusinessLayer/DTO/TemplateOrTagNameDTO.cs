using PrilaDex.FK.Api.BusinessLayer.Enums;

namespace PrilaDex.FK.Api.BusinessLayer.DTO.PrilaDex.FK.Api.DAL.Dto
{
    /// <summary>
    /// Name of a booking template or tag of a year.
    /// </summary>
    public class TemplateOrTagNameDTO
    {
        public int Id { get; set; }
        public short YearId { get; set; }
        public ParentIdType ParentId { get; set; }
        public string Name { get; set; }
    }
}
