using System.Xml.Linq;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Sections of a VAT-UE declaration.
    /// </summary>
    public interface IVAT_UEDeclarationRepository
    {
        XElement ReadVATUESectionFAsXML(int declarationId);
    }
}
