/*
 * Builds the five named parameters for a documents-without-settlement SQL query. One list of
 * ObjectParameter is the single source, and it is exposed either as an object array or converted
 * to SqlParameter. As a result, both forms carry identical names, values and order. The year id
 * comes from the injected date provider, not from the caller's parameters.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using System.Data.Entity.Core.Objects;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.Repositories;
using System.Data.SqlClient;
using System.Data.Common;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class DocumentsWithoutSettlementCardIndexRepository : IDocumentsWithoutSettlementCardIndexRepository
    {
        private readonly IDateProvider _dateProvider;

        public DocumentsWithoutSettlementCardIndexRepository(IDateProvider dateProvider)
        {
            _dateProvider = dateProvider;
        }

        public object[] GetSqlFunctionParameters(
            DocumentsWithoutSettlementParameters parameters)
        {
            return GetSqlFunctionObjectParameters(parameters)
                ?.ToArray();
        }

        protected List<ObjectParameter> GetSqlFunctionObjectParameters(
            DocumentsWithoutSettlementParameters parameters)
        {
            // A null argument throws here, before the date provider is called.
            if (parameters == null) throw new ArgumentNullException(nameof(parameters));

            // Both period dates are passed as "yyyy-MM-dd" strings, so any time of day is dropped.
            // WithBuffer is passed as a byte.
            return new List<ObjectParameter>()
            {
                new ObjectParameter("yearId", _dateProvider.GetCurrentYearId()),
                new ObjectParameter("periodFrom", parameters.PeriodFrom.ToString("yyyy-MM-dd")),
                new ObjectParameter("periodTo", parameters.PeriodTo.ToString("yyyy-MM-dd")),
                new ObjectParameter("documentTypes", parameters.DocumentTypes),
                new ObjectParameter("withBuffer", Convert.ToByte(parameters.WithBuffer)),
            };
        }

        /// <summary>
        /// Each SqlParameter copies the Name and Value of one ObjectParameter, keeping the same
        /// order as the list.
        /// </summary>
        public DbParameter[] GetSqlFunctionDbParameters(
            DocumentsWithoutSettlementParameters parameters)
        {
            var sqlFunctionObjectParameters = GetSqlFunctionObjectParameters(parameters);

            return sqlFunctionObjectParameters
                ?.Select(p => new SqlParameter(p.Name, p.Value))
                .ToArray();
        }
    }
}
