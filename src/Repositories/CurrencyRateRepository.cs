/*
 * Reads and writes currency rates and the NBP rate-import settings, opening a fresh
 * AccountancyDbContext for each call. Update and Delete(ids) save inside a TransactionScope and
 * attach a handler that publishes a CurrencyRateModifiedEvent through the injected event
 * aggregator once the ambient transaction ends; Delete(rates) saves with no scope and publishes
 * nothing. GetSettings and UpdateSettings both load ProfileString rows through GetIniSettings,
 * which filters on the fixed file and section names below. ReadCurrencyRates loads the rates in a
 * date range for one currency and then narrows them in memory by table.
 */
using LinqKit;
using Prism.Events;

using PrilaDex.Common.Business.Interfaces.CurrencyRate.Enums;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Dal;
using PrilaDex.FK.Api.Interfaces.Events;
using PrilaDex.FK.Api.Interfaces.Repositories;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class CurrencyRateRepository : ICurrencyRateRepository
    {
        /// <summary>
        /// Used only to publish CurrencyRateModifiedEvent from the TransactionCompleted handlers in
        /// Update and Delete(ids).
        /// </summary>
        private IEventAggregator eventAggregator;
        /// <summary>
        /// GetIniSettings matches ProfileString rows on the file and section constants, GetSettings
        /// and UpdateSettings pick rows by the key constants, and the On/Off constants are the two
        /// auto-import values written; comparisons are exact and case-sensitive.
        /// </summary>
        private readonly string INI_FILE = "FIRMA.FK";
        private readonly string INI_SECTION_IMPORT_NBP = "KursyNBP";
        private readonly string INI_IMPORT_NBP_AUTO = "wTle";
        private readonly string INI_IMPORT_NBP_AUTO_ON = "On";
        private readonly string INI_IMPORT_NBP_AUTO_OFF = "Off";
        private readonly string INI_IMPORT_NBP_INTERVAL = "MinInt";
        private readonly string INI_IMPORT_NBP_EXCLUDED_CURRENCIES = "WalutyNieImportowane";
        private readonly string INI_IMPORT_NBP_URL = "URL";

        public CurrencyRateRepository(IEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;
        }

        public void Update(IEnumerable<CurrencyRate> currencyRates)
        {
            // The id lists feed the event's added and modified arguments; the deleted list is
            // always empty here.
            var modifiedRates = new List<int>();
            var addedRates = new List<int>();
            var addedItems = new List<CurrencyRate>();
            // Required joins an ambient transaction if there is one, so the save then commits or
            // rolls back with the outer scope.
            using (var ts = new TransactionScope(TransactionScopeOption.Required))
            {
                using (var context = new AccountancyDbContext())
                {

                    foreach (var itemToSave in currencyRates)
                    {
                        // A positive Id means an existing row, which is looked up by both Id and
                        // Currency and has every field overwritten.
                        if (itemToSave.Id > 0)
                        {
                            var itemFromDb = context.CurrencyRates.Where(x => x.Id == itemToSave.Id && x.Currency == itemToSave.Currency).FirstOrDefault();
                            itemFromDb.Date = itemToSave.Date;
                            itemFromDb.Currency = itemToSave.Currency;
                            itemFromDb.TableName = itemToSave.TableName;
                            itemFromDb.BuyingRate = itemToSave.BuyingRate;
                            itemFromDb.SellingRate = itemToSave.SellingRate;
                            itemFromDb.Remarks = itemToSave.Remarks;
                            itemFromDb.IsUsed = itemToSave.IsUsed;
                            modifiedRates.Add(itemToSave.Id);
                        }
                        else if (!context.CurrencyRates.Any(x => x.Date == itemToSave.Date && x.Currency == itemToSave.Currency && x.Remarks == itemToSave.Remarks))
                        {
                            context.CurrencyRates.Add(itemToSave);
                            addedItems.Add(itemToSave);
                        }
                    }
                    context.SaveChanges();
                    // The ids of added rates exist only once SaveChanges has run.
                    addedRates.AddRange(addedItems.Select(x => x.Id));
                }
                // The handler runs when the ambient transaction finishes, so under an outer scope
                // the event fires after that outer scope ends, not here. The handler does not
                // check the outcome, so it runs whether the transaction commits or aborts.
                Transaction.Current.TransactionCompleted += (sender, e) =>
                {
                    eventAggregator.GetEvent<PubSubEvent<CurrencyRateModifiedEvent>>().Publish(new CurrencyRateModifiedEvent(addedRates, modifiedRates, new List<int>()));
                };
                ts.Complete();
            }
        }

        /// <summary>
        /// Unlike the id overload, this runs without a TransactionScope and publishes no event.
        /// Rates with Id 0 or below are ignored, and each remaining rate is matched on Id and
        /// Currency.
        /// </summary>
        public void Delete(IEnumerable<CurrencyRate> currencyRates)
        {
            using (var context = new AccountancyDbContext())
            {
                foreach (var itemToDelete in currencyRates)
                {
                    if (itemToDelete.Id > 0)
                    {
                        var itemFromDb = context.CurrencyRates.Where(x => x.Id == itemToDelete.Id && x.Currency == itemToDelete.Currency).FirstOrDefault();
                        context.CurrencyRates.Remove(itemFromDb);
                    }
                }
                context.SaveChanges();
            }
        }

        public void Delete(IEnumerable<int> currencyRatesIds)
        {
            using (var ts = new TransactionScope(TransactionScopeOption.Required))
            {
                using (var context = new AccountancyDbContext())
                {
                    foreach (var id in currencyRatesIds)
                    {
                        if (id > 0)
                        {
                            // An id is removed only when exactly one row has it; non-positive ids
                            // and ids with no row are skipped silently.
                            if (context.CurrencyRates.Where(x => x.Id == id).Count() == 1)
                            {
                                var itemFromDb = context.CurrencyRates.Where(x => x.Id == id).FirstOrDefault();
                                if (itemFromDb != null)
                                {
                                    context.CurrencyRates.Remove(itemFromDb);
                                }
                            }
                        }
                    }
                    context.SaveChanges();
                }
                Transaction.Current.TransactionCompleted += (sender, e) =>
                {
                    // The event reports every id passed in, including those that were skipped
                    // above.
                    eventAggregator.GetEvent<PubSubEvent<CurrencyRateModifiedEvent>>().Publish(new CurrencyRateModifiedEvent(new List<int>(), new List<int>(), currencyRatesIds));
                };
                ts.Complete();
            }
        }

        public CurrencyRate ReadById(int id)
        {
            using (var context = new AccountancyDbContext())
            {
                // Ids of 0 or below return null without a query; Find also returns null when no
                // row has the id.
                if (id > 0)
                {
                    return context.CurrencyRates.Find(id);
                }
            }
            return null;
        }

        public IList<CurrencyRate> ReadByIds(IEnumerable<int> ids)
        {
            using (var context = new AccountancyDbContext())
            {
                // An empty id set returns a new empty list without a query; otherwise Contains
                // becomes an IN filter on Id.
                if (ids.Count() > 0)
                {
                    return context.CurrencyRates.Where(c => ids.Contains(c.Id)).ToList();
                }
            }
            return new List<CurrencyRate>();
        }

        /// <summary>
        /// Metoda zwraca ustawienia dotyczące KursówNBP implementujące interfejs ICurrencyRateRepository.
        /// </summary>
        /// <returns>Ustawienia dotyczące KursówNBP.</returns>
        public CurrencyRatesSettings GetSettings()
        {
            var settings = new CurrencyRatesSettings();
            List<ProfileString> profileStrings;
            using (var context = new AccountancyDbContext())
            {
                profileStrings = GetIniSettings(context);
            }
            // Keys with no row leave the matching setting at the CurrencyRatesSettings default.
            // SingleOrDefault throws if two rows share a key.
            if (profileStrings.Count > 0)
            {
                var autoImport = profileStrings.SingleOrDefault(s => s.Key == INI_IMPORT_NBP_AUTO);
                if (autoImport != null)
                {
                    // Only the exact value "On" turns auto-import on; any other value, including
                    // "on", turns it off.
                    settings.AutoImport = autoImport.Value == INI_IMPORT_NBP_AUTO_ON;
                }
                var importInterval = profileStrings.SingleOrDefault(s => s.Key == INI_IMPORT_NBP_INTERVAL);
                // A value that does not parse as an int keeps the default interval.
                if ((importInterval != null) && (int.TryParse(importInterval.Value, out var importIntervalInt)))
                {
                    settings.ImportInterval = importIntervalInt;
                }
                var tableUrl = profileStrings.SingleOrDefault(s => s.Key == INI_IMPORT_NBP_URL);
                if (tableUrl != null)
                {
                    settings.TableUrl = tableUrl.Value;
                }
                var excludedCurrencies = profileStrings.SingleOrDefault(s => s.Key == INI_IMPORT_NBP_EXCLUDED_CURRENCIES);
                if (excludedCurrencies != null)
                {
                    // The split does not trim, so "USD, EUR" gives "USD" and " EUR".
                    settings.ExcludedCurrencies = excludedCurrencies.Value.Split(',');
                }
            }
            return settings;
        }

        /// <summary>
        /// Metoda aktualizuje ustawienia dotyczące KursówNBP implementujące interfejs ICurrencyRateRepository.
        /// </summary>
        /// <param name="settings">Ustawienia dotyczące KursówNBP.</param>
        public void UpdateSettings(CurrencyRatesSettings settings)
        {
            using (var context = new AccountancyDbContext())
            {
                // Only the auto-import key is written; the interval, URL and excluded-currency
                // settings are not saved by this method.
                var profileStrings = GetIniSettings(context);
                var autoImportNewValue = settings.AutoImport ? INI_IMPORT_NBP_AUTO_ON : INI_IMPORT_NBP_AUTO_OFF;
                var autoImportPS = profileStrings.SingleOrDefault(s => s.Key == INI_IMPORT_NBP_AUTO);
                if (autoImportPS != null)
                {
                    if (autoImportPS.Value != autoImportNewValue)
                    {
                        autoImportPS.Value = autoImportNewValue;
                    }
                }
                else
                {
                    // With no existing row, a row is inserted only to switch auto-import on. When
                    // it stays off, no row is added, and GetSettings then leaves AutoImport at its
                    // default.
                    if (settings.AutoImport)
                    {
                        var autoImportPsNew = new ProfileString
                        {
                            FileName = INI_FILE,
                            Section = INI_SECTION_IMPORT_NBP,
                            Key = INI_IMPORT_NBP_AUTO,
                            Value = autoImportNewValue
                        };
                        context.ProfileStrings.Add(autoImportPsNew);
                    }
                }
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Runs on the caller's context, so rows changed by UpdateSettings are tracked and saved by
        /// that context.
        /// </summary>
        private List<ProfileString> GetIniSettings(AccountancyDbContext context)
        {
            return context.ProfileStrings.Where(p => p.FileName == INI_FILE && p.Section == INI_SECTION_IMPORT_NBP).ToList();
        }

        public IList<CurrencyRate> ReadCurrencyRates(string currencyCode, DateTime beginDate, DateTime endDate, ECurrencyTable currencyTable)
        {
            using (var context = new AccountancyDbContext())
            {
                // The currency match is case-insensitive through ToUpper on both sides, rows with
                // a null currency are excluded, and both date bounds are inclusive. ToList runs
                // here, so the table filters below work in memory on the IsNBPBCurrencyRate and
                // IsNBPCCurrencyRate properties.
                var rates = context.CurrencyRates
                    .Where(q => q.Currency != null && q.Currency.ToUpper() == currencyCode.ToUpper() &&
                                q.Date >= beginDate && q.Date <= endDate).ToList();
                switch (currencyTable)
                {
                    case ECurrencyTable.NBPA:
                        // NBPA returns every rate in the range without filtering.
                        return rates;
                    case ECurrencyTable.NBPB:
                        return rates.Where(q => q.IsNBPBCurrencyRate).ToList();
                    case ECurrencyTable.NBPC:
                        return rates.Where(q => q.IsNBPCCurrencyRate).ToList();
                    default:
                        // Any other table value throws rather than returning an empty list.
                        throw new NotImplementedException($"Brak obsługi zadanej tabeli: {currencyTable}.");
                }
            }
        }
    }
}
