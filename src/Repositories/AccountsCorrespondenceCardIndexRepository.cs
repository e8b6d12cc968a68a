/*
 * Builds the parameter set for the accounts correspondence SQL function from an
 * AccountsCorrespondenceParameters object. The list is built once as Entity Framework
 * ObjectParameters. Callers can take it as an object array or as SqlParameters rebuilt from the
 * same names and values, so the two forms always carry the same values.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity.Core.Objects;
using System.Linq;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.Repositories;
using System.Data.SqlClient;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class AccountsCorrespondenceCardIndexRepository : IAccountsCorrespondenceCardIndexRepository
    {
        /// <summary>
        /// Provides the year id sent as yearId; the year comes from this provider, not from the
        /// parameters object.
        /// </summary>
        private readonly IDateProvider _dateProvider;

        public AccountsCorrespondenceCardIndexRepository(IDateProvider dateProvider)
        {
            _dateProvider = dateProvider;
        }

        public object[] GetSqlFunctionParameters(AccountsCorrespondenceParameters parameters)
        {
            return GetSqlFunctionObjectParameters(parameters)?.ToArray();
        }

        /// <summary>
        /// The period bounds are sent as text in yyyy-MM-dd form instead of as date values. The
        /// other values are passed through unchanged. Null parameters throw ArgumentNullException
        /// before any provider call.
        /// </summary>
        protected List<ObjectParameter> GetSqlFunctionObjectParameters(AccountsCorrespondenceParameters parameters)
        {
            if (parameters == null) throw new ArgumentNullException(nameof(parameters));

            return new List<ObjectParameter>
            {
	            new ObjectParameter("yearId", _dateProvider.GetCurrentYearId()),
	            new ObjectParameter("periodFrom", parameters.PeriodFrom.ToString("yyyy-MM-dd")),
	            new ObjectParameter("periodTo", parameters.PeriodTo.ToString("yyyy-MM-dd")),
	            new ObjectParameter("documentTypes", parameters.DocumentTypes),
	            new ObjectParameter("sourceAccounts", parameters.SourceAccounts),
	            new ObjectParameter("targetAccounts", parameters.TargetAccounts),
	            new ObjectParameter("showDocumentsWithDifference", parameters.ShowDocumentsWithDifference)
            };
        }

        public DbParameter[] GetSqlFunctionDbParameters(AccountsCorrespondenceParameters parameters)
        {
	        // Each ObjectParameter is copied into a new SqlParameter by name and value, for APIs
	        // that take DbParameter instead of ObjectParameter.
	        return GetSqlFunctionObjectParameters(parameters)?.Select(p => new SqlParameter(p.Name, p.Value))
		        .ToArray();
        }
    }
}
