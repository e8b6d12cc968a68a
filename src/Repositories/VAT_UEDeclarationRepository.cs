/*
 * Runs a stored procedure for a declaration id and parses the first string it returns as XML,
 * giving null when the procedure yields no row or a null value.
 */
using PrilaDex.FK.Api.Interfaces.Repositories;
using System.Linq;
using System.Xml.Linq;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class VAT_UEDeclarationRepository : IVAT_UEDeclarationRepository
    {
        public XElement ReadVATUESectionFAsXML(int declarationId)
        {
            using (FkApiDbContext fkApiDbContext = new FkApiDbContext())
            {
                var xml = (fkApiDbContext.Database.SqlQuery<string>("exec [FK].[VAT_UEK_GetOryginalSectionFAsXML] @p0", declarationId)).FirstOrDefault();
                return xml == null ? null : XElement.Parse(xml);
            }
        }
    }
}
