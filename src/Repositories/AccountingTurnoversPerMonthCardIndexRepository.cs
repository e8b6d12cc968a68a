/*
 * Turns the name and value pairs that the per-month filter manager supplies for a given element
 * into SqlParameters for the per-month turnovers query. The date provider, the period repository
 * and the filter manager come in through the constructor and are kept in readonly fields. Only the
 * filter manager is read by the method.
 */
using PrilaDex.Common.Interfaces.UserSettings;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.App.Interfaces;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.CardIndex;
using PrilaDex.FK.Api.Interfaces.Repositories;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using PrilaDex.FK.Api.Interfaces;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class AccountingTurnoversPerMonthCardIndexRepository : IAccountingTurnoversPerMonthCardIndexRepository
    {
        private readonly IDateProvider dateProvider;
        private readonly IPeriodRepository periodRepository;
        private readonly IAccountingTurnoversPerMonthCardIndexFilterManager filterManager;

        public AccountingTurnoversPerMonthCardIndexRepository(IDateProvider dateProvider, ICommonUserSettingsService commonUserSettingsService,
         ILoginService loginService, IPeriodRepository periodRepository,IAccountingTurnoversPerMonthCardIndexFilterManager filterManager)
        {
            this.dateProvider = dateProvider;
            this.periodRepository = periodRepository;
            this.filterManager = filterManager;
        }

        /// <summary>
        /// Item1 becomes the parameter name and Item2 its value, in the order the filter manager
        /// yields them, and a new array is built on every call.
        /// </summary>
        public DbParameter[] GetSqlFunctionDbParameters(IUniqueElement uid)
        {
            return filterManager.GetQueryParametersFor(uid)
                .Select(p => new SqlParameter(p.Item1, p.Item2)).ToArray();
        }

    }
}
