namespace PrilaDex.FK.Api.Interfaces.DTO.Cloud
{
    /// <summary>
    /// The contractor of a document in the cloud preview.
    /// </summary>
    public class ContractorData
    {
        public string Name { get; set; }
        public string Nip { get; set; }
        public Address Address { get; set; }
    }
}
