using PrilaDex.FK.Api.BusinessLayer.Enums;

namespace PrilaDex.FK.Api.Interfaces.DTO
{
    /// <summary>
    /// Booking template as a short list shows it: id, name, document type, description, pattern
    /// and marker.
    /// </summary>
    public class BookingTemplateShortDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string DocumentType { get; set; }
        public string Description { get; set; }
        public DocumentPattern Pattern { get; set; }
        public string Marker { get; set; }
    }
}
