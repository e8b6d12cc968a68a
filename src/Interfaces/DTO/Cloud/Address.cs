namespace PrilaDex.FK.Api.Interfaces.DTO.Cloud
{
    /// <summary>
    /// The address of a contractor in the cloud preview.
    /// </summary>
    public class Address
    {
        public string Street { get; set; }
        public string HouseNo { get; set; }
        public string ApartmentNo { get; set; }
        public string PostalCode { get; set; }
        public string Place { get; set; }
        public string Country { get; set; }
    }
}
