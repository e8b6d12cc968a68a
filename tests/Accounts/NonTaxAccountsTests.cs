/*
 * Tests NonTaxAccountsRepository on top of the in-memory SettingsStore, with null as its first
 * constructor argument, so every check works through the store alone. The main settings are shown
 * to be saved under a null user with the year as sub-key. Reading a year without its own main
 * settings takes those of the nearest earlier year and saves them for the year read. Per-user view
 * settings fall back to earlier years in the same way, but reading them never saves anything.
 */
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.DAL.Repositories;
using Xunit;

namespace PrilaDex.FK.Api.DAL.Tests.Accounts
{
    public class NonTaxAccountsTests
    {
        private readonly SettingsStore _store = new SettingsStore();
        private readonly NonTaxAccountsRepository _repository;

        public NonTaxAccountsTests()
        {
            _repository = new NonTaxAccountsRepository(null, _store);
        }

        [Fact]
        public void MainSettings_ComeFromTheNearestEarlierYear_AndAreStoredForTheYearRead()
        {
            var main = new NonTaxAccountsSettings { Accounts = new List<NonTaxAccountsSettingsAccount> { new NonTaxAccountsSettingsAccount { Account = "402" } } };
            _repository.UpdateAccountsMainSettings(main, 3);
            // Year 4 gets only virtual settings, which go under another key, so they must not
            // count as main settings when year 5 looks back.
            _repository.UpdateAccountsVirtualSettings(new NonTaxAccountsSettings(), 4);

            // Year 5 has nothing of its own; the lookup passes over year 4 and finds year 3,
            // returning that same object and then saving it under "5".
            Assert.Same(main, _repository.ReadOrCreateMainAccountsSettings(5));
            Assert.Same(main, _store.Saved[(null, "NonTaxAccountsSettings", "5")]);
            Assert.Same(main, _repository.ReadOrCreateMainAccountsSettings(3));
            // Reading main settings for 5 does not fill the years in between; year 4 stays without
            // main settings.
            Assert.False(_store.Saved.ContainsKey((null, "NonTaxAccountsSettings", "4")));
        }

        [Fact]
        public void MainSettings_WithNoYearHavingThem_AreNewAndStored()
        {
            // The store is empty, so no year up to 2 has main settings and a new object is created
            // and saved under year 2.
            var settings = _repository.ReadOrCreateMainAccountsSettings(2);

            Assert.NotNull(settings);
            Assert.Same(settings, _store.Saved[(null, "NonTaxAccountsSettings", "2")]);
        }

        [Fact]
        public void ViewSettings_ArePerUser_FallBackToEarlierYears_AndAreNullWhenNoneExist()
        {
            var mine = new NonTaxAccountsParamsViewSettings();
            _repository.UpdateNonTaxAccountsParamsViewSettings(mine, 3, 11);

            // User 11's settings from year 3 serve year 6; user 12 has none, and year 2 is before
            // 3, so both of the next reads give null.
            Assert.Same(mine, _repository.ReadNonTaxAccountsParamsViewSettings(6, 11));
            Assert.Null(_repository.ReadNonTaxAccountsParamsViewSettings(6, 12));
            Assert.Null(_repository.ReadNonTaxAccountsParamsViewSettings(2, 11));
            // Only the single update is in the store, which shows that the reads saved nothing.
            Assert.Single(_store.Saved);
        }
    }
}
