/*
 * Tests TaxPayerSettingsRepository, which derives the tax-payer status-check and data-provider
 * services from the contractor data verification source, and TaxOfficesRepository, which builds a
 * query over an office view. The settings repository reads the source from
 * IWorkParametersRepository, keeps it in the distributed cache, and reads it again only after a
 * WorkParametersChanged event names that parameter. The in-memory cache and the counting
 * parameters here make each read visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Caching.Distributed;
using PrilaDex.Common.Application;
using PrilaDex.Common.Business.Interfaces.Settings.Enums;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.FK.Api.DAL.Repositories;
using PrilaDex.FK.Api.Interfaces.Enums;
using PrilaDex.FK.Api.Interfaces.Repositories;
using Xunit;

namespace PrilaDex.FK.Api.DAL.Tests.Declarations
{
    public class TaxDataTests
    {
        /// <summary>The caller's distributed cache, kept in memory.</summary>
        private class Cache : IDistributedCache
        {
            /// <summary>
            /// Entry options are ignored, so nothing expires during a test.
            /// </summary>
            public readonly Dictionary<string, byte[]> Items = new Dictionary<string, byte[]>();

            public byte[] Get(string key) => Items.TryGetValue(key, out var value) ? value : null;
            public Task<byte[]> GetAsync(string key, CancellationToken token = default) => Task.FromResult(Get(key));
            public void Set(string key, byte[] value, DistributedCacheEntryOptions options) => Items[key] = value;
            public Task SetAsync(string key, byte[] value, DistributedCacheEntryOptions options, CancellationToken token = default)
            {
                Set(key, value, options);
                return Task.CompletedTask;
            }
            public void Refresh(string key) { }
            public Task RefreshAsync(string key, CancellationToken token = default) => Task.CompletedTask;
            public void Remove(string key) => Items.Remove(key);
            public Task RemoveAsync(string key, CancellationToken token = default)
            {
                Remove(key);
                return Task.CompletedTask;
            }
        }

        /// <summary>The caller's work parameters, counting the reads of the verification source.</summary>
        private class WorkParameters : IWorkParametersRepository
        {
            public ContractorDataVerificationSource Source;
            /// <summary>
            /// Counts calls to GetContractorDataVerificationSource; this count is how the test
            /// tells a cache hit from a fresh read.
            /// </summary>
            public int Reads;

            public event EventHandler<WorkParametersChangedEventArgs> WorkParametersChanged;

            public ContractorDataVerificationSource GetContractorDataVerificationSource()
            {
                Reads++;
                return Source;
            }

            public void Change(string name)
            {
                // Lets a test raise the change event with any parameter name.
                WorkParametersChanged?.Invoke(this, new WorkParametersChangedEventArgs(name));
            }
        }

        [Fact]
        public void TaxPayerServices_FollowTheVerificationSource()
        {
            var parameters = new WorkParameters { Source = ContractorDataVerificationSource.MIN_FIN_SERVICES_SOAP };
            var soap = new TaxPayerSettingsRepository(parameters, new Cache(), new DistributedCacheHelper());
            // With the SOAP source, status checks use the SOAP service plus MEZ, and data comes
            // from the JSON service.
            Assert.Equal(TaxPayerCheckStatusServiceType.MIN_FIN_SERVICES_SOAP | TaxPayerCheckStatusServiceType.MEZ, soap.TaxPayerCheckStatusServices);
            Assert.Equal(TaxPayerDataProviderServiceType.MIN_FIN_SERVICES_JSON, soap.TaxPayerDataProviderServices);

            var ksef = new TaxPayerSettingsRepository(new WorkParameters { Source = ContractorDataVerificationSource.KSEF }, new Cache(), new DistributedCacheHelper());
            // With the KSEF source, status checks use the JSON service plus MEZ, and data comes
            // from KSEF.
            Assert.Equal(TaxPayerCheckStatusServiceType.MIN_FIN_SERVICES_JSON | TaxPayerCheckStatusServiceType.MEZ, ksef.TaxPayerCheckStatusServices);
            Assert.Equal(TaxPayerDataProviderServiceType.KSEF, ksef.TaxPayerDataProviderServices);
        }

        [Fact]
        public void VerificationSource_IsReadOnceIntoTheCache_AndAgainAfterItChanges()
        {
            var parameters = new WorkParameters { Source = ContractorDataVerificationSource.MIN_FIN_SERVICES_SOAP };
            var cache = new Cache();
            var repository = new TaxPayerSettingsRepository(parameters, cache, new DistributedCacheHelper());

            _ = repository.TaxPayerCheckStatusServices;
            _ = repository.TaxPayerDataProviderServices;
            // Two property reads cost one read of the source, because the second answer came from
            // the cache, stored under a single key with the repository's prefix.
            Assert.Equal(1, parameters.Reads);
            Assert.StartsWith("TaxPayerSettingsRepository:ContractorDataVerificationSetting:", Assert.Single(cache.Items.Keys));

            // The cache key carries the change time to the second.
            Thread.Sleep(1100);
            // The source changes, but the event names another parameter, so the cached SOAP value
            // still gives the JSON data provider.
            parameters.Source = ContractorDataVerificationSource.KSEF;
            parameters.Change("OtherParameter");
            Assert.Equal(TaxPayerDataProviderServiceType.MIN_FIN_SERVICES_JSON, repository.TaxPayerDataProviderServices);

            // Naming ContractorDataVerificationSource sends the next read back to the parameters,
            // which now give KSEF; that is the second read.
            parameters.Change("ContractorDataVerificationSource");
            Assert.Equal(TaxPayerDataProviderServiceType.KSEF, repository.TaxPayerDataProviderServices);
            Assert.Equal(2, parameters.Reads);
        }

        [Fact]
        public void TaxOffices_AreQueriedFromTheViewOnTheWorkingContextsDbContext()
        {
            // The query is only built and turned into text, never run.
            TestSupport.UseOfflineSqlServer();
            var workingContext = new WorkingContext();
            var repository = new TaxOfficesRepository();

            // The IsActive filter is composed onto the query, and ToString shows that its SQL
            // reads the view.
            var offices = repository.GetTaxOfficeShortDTOs(workingContext).Where(o => o.IsActive);

            Assert.Contains("[FK].[TaxOfficeShortView]", offices.ToString());
            // Even with a factory that returns null, a context is resolved, so the repository
            // registered one on the working context.
            Assert.NotNull(workingContext.Resolve<FkApiDbContext>(() => null));
        }
    }
}
