/*
 * Wraps two stored procedures through an injected IDatabaseService. One returns all declaration
 * parameters as a single XML string, which is parsed into an XDocument; the other takes an XML
 * string and applies it. XDocument.Parse throws when the returned text is null or not well-formed
 * XML.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.JPK_SF.Interfaces.Repositories;
using System.Xml.Linq;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class DeclarationParametersRepository : IDeclarationParametersRepository
    {
        #region Prywatne

        private IDatabaseService databaseService;

        #endregion Prywatne

        public DeclarationParametersRepository(IDatabaseService databaseService)
        {
            this.databaseService = databaseService;
        }

        public XDocument ReadDeclarationParameters()
        {
            return XDocument.Parse(databaseService.SqlQuery<string>("[FK].[ReadDeclarationParametersAsXML]"));
        }

        public void UpdateDeclarationParameters(string xmlParameters)
        {
            databaseService.ExecuteSqlCommand("[FK].[UpdateDeclarationParametersFromXML] @parameters",
              new System.Data.SqlClient.SqlParameter("parameters", xmlParameters)
              );
        }
    }
}
