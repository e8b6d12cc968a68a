/*
 * Stores per-year non-tax account settings as XML through the common user settings service and
 * runs the stored procedures that return account balances and records. Main and virtual settings
 * are saved with a null user argument, while params-view settings are saved per user id. Each of
 * the three setting kinds has its own key, and the year id as a string selects which stored copy
 * is used. ReadMainAccounts makes sure main settings exist for the year before the balance
 * procedure runs, and it passes the procedure only the key name, not the settings themselves.
 */
using PrilaDex.Common.Interfaces.UserSettings;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.Repositories;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class NonTaxAccountsRepository : INonTaxAccountsRepository
    {
        private readonly IDatabaseService databaseService;
        private readonly ICommonUserSettingsService commonUserSettingsService;

        private const string settingsKey = "NonTaxAccountsSettings";
        private const string virtualSettingsKey = "NonTaxAccountsVirtualSettings";
        private const string paramsSettingsKey = "NonTaxAccountsParamsViewSettings";

        public NonTaxAccountsRepository(IDatabaseService databaseService, ICommonUserSettingsService commonUserSettingsService)
        {
            this.databaseService = databaseService;
            this.commonUserSettingsService = commonUserSettingsService;
        }

        /// <summary>
        /// Falls back through earlier years: for yearId 5 it reads "5", then "4", "3" and so on
        /// down to "0", stopping at the first hit, so it can make up to yearId + 1 reads. If
        /// nothing is found, it builds a default instance.
        /// </summary>
        public NonTaxAccountsSettings ReadOrCreateMainAccountsSettings(short yearId)
        {
            var settings = commonUserSettingsService.ReadSettingsXML<NonTaxAccountsSettings>(null, settingsKey, yearId.ToString());

            if (settings != null) { return settings; }

            for (int year = yearId - 1; year >= 0; year--)
            {
                settings = commonUserSettingsService.ReadSettingsXML<NonTaxAccountsSettings>(null, settingsKey, year.ToString());
                if (settings != null) { break; }
            }

            if (settings==null) { settings = new NonTaxAccountsSettings(); }

            // Saves the result under the requested year even when it was copied from an earlier
            // year, so the next call finds it on the first read.
            commonUserSettingsService.SaveSettingsAsXML(null, settings, settingsKey, yearId.ToString());

            return settings;
        }

        public IEnumerable<NonTaxAccountDTO> ReadMainAccounts(short yearId, bool includeBuffer, bool includeFinancialResults, bool accumulated, DateTime period, int userId)
        {
            // The returned settings are discarded; the call is made only so that settings for this
            // year exist before the procedure runs.
            ReadOrCreateMainAccountsSettings(yearId);

            return databaseService.SqlQuery1<NonTaxAccountDTO>(@"[FK].[fk_NonTaxAccountsBalances] @yearId, @settingsKey, @buffer, @financialResults,  @accumulated, @period, @userId", new[]
            {
                new SqlParameter("@yearId",yearId),
                new SqlParameter("@settingsKey",settingsKey),
                new SqlParameter("@buffer",includeBuffer),
                new SqlParameter("@financialResults",includeFinancialResults),
                new SqlParameter("@accumulated",accumulated),
                new SqlParameter("@period",period),
                new SqlParameter("@userId",userId)
            });
        }

        /// <summary>
        /// Differs from ReadMainAccounts only in passing the virtual key and in not creating
        /// settings beforehand.
        /// </summary>
        public IEnumerable<NonTaxAccountDTO> ReadVirtualAccounts(short yearId, bool includeBuffer, bool includeFinancialResults, bool accumulated, DateTime period, int userId)
        {
            return databaseService.SqlQuery1<NonTaxAccountDTO>(@"[FK].[fk_NonTaxAccountsBalances] @yearId, @settingsKey, @buffer, @financialResults, @accumulated, @period, @userId", new[]
            {
                new SqlParameter("@yearId",yearId),
                new SqlParameter("@settingsKey",virtualSettingsKey),
                new SqlParameter("@buffer",includeBuffer),
                new SqlParameter("@financialResults",includeFinancialResults),
                new SqlParameter("@accumulated",accumulated),
                new SqlParameter("@period",period),
                new SqlParameter("@userId",userId)
            });
        }

        /// <summary>
        /// Overwrites the shared main settings for the given year; earlier years are left as they
        /// are.
        /// </summary>
        public void UpdateAccountsMainSettings(NonTaxAccountsSettings settings, short yearId)
        {
            commonUserSettingsService.SaveSettingsAsXML(null, settings, settingsKey, yearId.ToString());
        }

        public void UpdateAccountsVirtualSettings(NonTaxAccountsSettings settings, short yearId)
        {
            commonUserSettingsService.SaveSettingsAsXML(null, settings, virtualSettingsKey, yearId.ToString());
        }

        public void UpdateNonTaxAccountsParamsViewSettings(NonTaxAccountsParamsViewSettings settings, short yearId, int useId)
        {
            commonUserSettingsService.SaveSettingsAsXML(useId, settings, paramsSettingsKey, yearId.ToString());
        }

        /// <summary>
        /// Uses the same descending-year fallback as ReadOrCreateMainAccountsSettings but does not
        /// save anything, and returns null when no year down to 0 has settings for this user.
        /// </summary>
        public NonTaxAccountsParamsViewSettings ReadNonTaxAccountsParamsViewSettings(short yearId, int useId)
        {
            var result = commonUserSettingsService.ReadSettingsXML<NonTaxAccountsParamsViewSettings>(useId, paramsSettingsKey, yearId.ToString());
            if (result != null) { return result; }
            for (int year = yearId - 1; year >= 0; year--)
            {
                result = commonUserSettingsService.ReadSettingsXML<NonTaxAccountsParamsViewSettings>(useId, paramsSettingsKey, year.ToString());
                if (result != null) { break; }
            }
            return result;
        }

        /// <summary>
        /// The settings string is passed straight to the procedure rather than being looked up by
        /// key, and no user id is sent.
        /// </summary>
        public IEnumerable<NonTaxAccountsRecordsDTO> ReadAccountsWithRecords(string settings, short yearId, bool includeBuffer,
            bool includeFinancialResults, bool accumulated, DateTime period)
        {
            return databaseService.SqlQuery1<NonTaxAccountsRecordsDTO>(@"[FK].[fk_NonTaxAccountsReportWithRecords]  @settings, @yearId, @buffer, @financialResults, @accumulated, @period", new[]
            {
                new SqlParameter("@settings",settings),
                new SqlParameter("@yearId",yearId),
                new SqlParameter("@buffer",includeBuffer),
                new SqlParameter("@financialResults",includeFinancialResults),
                new SqlParameter("@accumulated",accumulated),
                new SqlParameter("@period",period)
            });
        }
    }
}
