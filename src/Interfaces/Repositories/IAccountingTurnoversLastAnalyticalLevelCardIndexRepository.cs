/*
 * Contract behind the last-analytical-level turnovers card index. It takes the window's parameters
 * as an XDocument and gives the SQL function parameters for a window keyed by an IUniqueElement.
 * It also exposes rows as a deferred IQueryable and returns a summary list for a filter request.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Xml.Linq;
using PrilaDex.App.Interfaces;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// The turnovers on the last analytical level card index: its parameters, the BO/OR
    /// components and the summary.
    /// </summary>
    public interface IAccountingTurnoversLastAnalyticalLevelCardIndexRepository
    {
        DbParameter[] GetSqlFunctionDbParameters(IUniqueElement uid);

        object[] GetSqlFunctionParameters(IUniqueElement uid);

        bool UpdateAccountingTurnoversLastAnalyticalLevelParametersSettings(XDocument accountingTurnoversLastAnalyticalLevelDocument);

        /// <summary>
        /// Takes the window's id as a string, while the other per-window members take the
        /// IUniqueElement itself.
        /// </summary>
        void DeleteFromAccountingRecordsBOORComponentsBO(string uid);

        IQueryable<AccountingTurnoversLastAnalyticalLevelCardIndexDTO> ReadAll<T>();

        List<AccountingTurnoversLastAnalyticalLevelCardIndexDTO> ReadTurnoversLastAnalyticalLevelSummaryFor(AccountingTurnoversLastAnalyticalLevelCardIndexRequest request);
    }
}
