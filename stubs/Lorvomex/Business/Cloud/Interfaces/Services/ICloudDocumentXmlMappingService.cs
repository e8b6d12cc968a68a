// Stand-in for the program's cloud interfaces (Lorvomex.Business.Cloud.Interfaces.Services): a
// module's service that turns a document's XML into the structured XML the cloud shows.
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Lorvomex.Business.Cloud.Interfaces.Services
{
    public interface ICloudDocumentXmlMappingService
    {
        Task<XDocument> GenerateStructuredXmlAsync(XElement xmlElement);
    }
}
