/*
 * Serves the turnovers card index. It exposes the view's entity set for querying and stores or
 * reads per-user view settings through the common user settings service under a fixed key. It also
 * collects the Id or SettlementId values from FK.AccountingTurnoversCardIndexView, filtered by a
 * caller-supplied subquery, the source and the year. updateCurrentUser sets IsCurrentUser to true
 * in the given settings XML. When the flag was false, it first resets that flag to false in the
 * stored parameter settings of every other user. Both ID readers build their WHERE clause in the
 * same way.
 */
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.Repositories;
using System.Linq;
using System.Data.Common;
using System.Data.SqlClient;
using System.Text;
using PrilaDex.Common.Interfaces.UserSettings;
using PrilaDex.Common.Metadata.API.Services;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class AccountingTurnoversCardIndexRepository : IAccountingTurnoversCardIndexRepository
    {
        private readonly ICommonUserSettingsService commonUserSettingsService;
        private readonly ILoginService loginService;
        /// <summary>
        /// The UPDATE in updateCurrentUser repeats this same key as literal SQL text.
        /// </summary>
        private const string settingsKey = "AccountingTurnoverParametersSettings";
        /// <summary>
        /// Key under which the view settings are saved and read for each user id.
        /// </summary>
        private const string viewSettingsKey = "AccountingTurnoverParametersViewSettings";

        public AccountingTurnoversCardIndexRepository(ILoginService loginService, ICommonUserSettingsService commonUserSettingsService)
        {
            this.loginService = loginService;
            this.commonUserSettingsService = commonUserSettingsService;
        }

        public IQueryable<AccountingTurnoversCardIndexDTO> ReadAll<T>()
        {
            // The context is created without a using block, so it stays open for the caller's
            // deferred query after this method returns.
            return new FkApiDbContext().Set<AccountingTurnoversCardIndexDTO>();
        }

        public void UpdateAccountingTurnoverParametersViewSettings(AccountingTurnoverParametersViewSettings settings)
        {
     
            // Settings are stored per logged-in user, because the current user's id is taken at
            // call time.
            commonUserSettingsService.SaveSettingsAsXML<AccountingTurnoverParametersViewSettings>(loginService.CurrentUser.Id, settings, viewSettingsKey);
        }

        /// <summary>
        /// Parses settings.ToString() as XML. A missing IsCurrentUser element gives a null element
        /// and throws on .Value, and text other than true or false makes Boolean.Parse throw
        /// FormatException.
        /// </summary>
        public object updateCurrentUser(object settings)
        {
            XElement xdoc = XElement.Parse(settings.ToString());

            bool isCurrentUser = Boolean.Parse(xdoc.Element("IsCurrentUser").Value);
            // A document already flagged true causes no database write.
            if (!isCurrentUser)
            {
                isCurrentUser = true;
                using (var dbContext = new FkApiDbContext())
                {
                    // For every other user's AccountingTurnoverParametersSettings row, swaps the
                    // exact text <IsCurrentUser>true</IsCurrentUser> for false. Rows whose XML
                    // spells the element in any other form are left unchanged.
                    dbContext.Database.ExecuteSqlCommand(@"UPDATE Common.UserSettings SET value = REPLACE(value,'<IsCurrentUser>true</IsCurrentUser>','<IsCurrentUser>false</IsCurrentUser>') WHERE settingKey = 'AccountingTurnoverParametersSettings' AND userId != @userId",
                        new SqlParameter("@userId", loginService.CurrentUser.Id));
               
                }
            }

            // bool.ToString() writes "True" with a capital T, so the returned element reads True
            // in both branches.
            xdoc.Element("IsCurrentUser").Value = isCurrentUser.ToString();

            return xdoc;

        }
        public AccountingTurnoverParametersViewSettings ReadAccountingTurnoverParametersViewSettings()
        {
            return commonUserSettingsService.ReadSettingsXML<AccountingTurnoverParametersViewSettings>(loginService.CurrentUser.Id, viewSettingsKey);
        }

        #region ReadIds

        public HashSet<long> ReadIdsFor(string subquery, short currentYearId, bool? buffer)
        {
            var builder = new StringBuilder();
            builder.Append("WHERE ");
            short wasConditionAppended = 0;
            if (!string.IsNullOrEmpty(subquery))
            {
                builder.Append(subquery);
                wasConditionAppended++;
            }

            if (buffer.HasValue)
            {
                if (wasConditionAppended > 0) builder.Append(" AND ");
                builder.Append(buffer.Value ? @"Source = 'B'" : @"Source = 'K'");
                wasConditionAppended++;
            }

            if (currentYearId > -1)
            {
                if (wasConditionAppended > 0) builder.Append(" AND ");
                builder.Append("YearId = @yearId");
                wasConditionAppended++;
            }

            // With no conditions the "WHERE " prefix is dropped, so the query reads the whole
            // view.
            if (wasConditionAppended == 0) builder.Clear();
            using (var dbContext = new FkApiDbContext())
            {

                // Ids are cast to bigint so that SqlQuery<long> can map them, and the HashSet
                // keeps each value once. @yearId is passed even when the clause does not use it.
                return new HashSet<long>(
                dbContext.Database.SqlQuery<long>($"SELECT CAST(Id AS bigInt) FROM [FK].[AccountingTurnoversCardIndexView] {builder.ToString()}",
                    new SqlParameter("@yearId", currentYearId)));
            }
             
        }

        /// <summary>
        /// Builds the same WHERE clause as ReadIdsFor but returns SettlementId, and repeated
        /// settlement ids collapse into a single set entry.
        /// </summary>
        public HashSet<long> ReadSettlementIdsFor(string subquery, short currentYearId, bool? buffer)
        {
            var builder = new StringBuilder();
            builder.Append("WHERE ");
            short wasConditionAppended = 0;
            if (!string.IsNullOrEmpty(subquery))
            {
                builder.Append(subquery);
                wasConditionAppended++;
            }

            if (buffer.HasValue)
            {
                if (wasConditionAppended > 0) builder.Append(" AND ");
                builder.Append(buffer.Value ? @"Source = 'B'" : @"Source = 'K'");
                wasConditionAppended++;
            }

            if (currentYearId > -1)
            {
                if (wasConditionAppended > 0) builder.Append(" AND ");
                builder.Append("YearId = @yearId");
                wasConditionAppended++;
            }

            if (wasConditionAppended == 0) builder.Clear();
            using (var dbContext = new FkApiDbContext())
            {

                return new HashSet<long>(
                dbContext.Database.SqlQuery<long>($"SELECT CAST(SettlementId AS bigInt) FROM [FK].[AccountingTurnoversCardIndexView] {builder.ToString()}",
                    new SqlParameter("@yearId", currentYearId)));
            }

        }

        #endregion
    }
}
