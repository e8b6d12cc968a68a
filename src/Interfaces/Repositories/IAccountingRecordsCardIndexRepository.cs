using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Xml.Linq;
using PrilaDex.App.Interfaces;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// The accounting records card index: its parameters, the ids and settlement ids of a filter,
    /// the summary and the BO/OR components.
    /// </summary>
    public interface IAccountingRecordsCardIndexRepository
    {
        IQueryable<AccountingRecordsCardIndexDTO> ReadAll<T>();

        bool UpdateAccountingRecordParametersSettings(XDocument accountingRecordParameters);

        HashSet<long> ReadIdsFor(AccountingRecordsCardIndexRepositoryRequest request);

        HashSet<long> ReadSettlementIdsFor(AccountingRecordsCardIndexRepositoryRequest request);

        List<AccountingRecordsSummaryDTO> ReadAccountingRecordsSummaryFor(AccountingRecordsCardIndexRepositoryRequest request);

        void FillAccountingRecordsBOORComponentsBO(XDocument accountingRecordParametersDocument);

        void DeleteFromAccountingRecordsBOORComponentsBO(string uid);

        object[] GetSqlFunctionParameters(IUniqueElement uid);

        DbParameter[] GetSqlFunctionDbParameters(IUniqueElement uid);
    }
}
