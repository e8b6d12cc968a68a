using System.Data.Common;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// The parameters of the documents without settlement card index function.
    /// </summary>
    public interface IDocumentsWithoutSettlementCardIndexRepository
    {
        object[] GetSqlFunctionParameters(DocumentsWithoutSettlementParameters parameters);

        DbParameter[] GetSqlFunctionDbParameters(DocumentsWithoutSettlementParameters parameters);
    }
}
