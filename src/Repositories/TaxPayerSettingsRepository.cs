/*
 * Chooses which taxpayer status-check and data-provider services to use from the contractor data
 * verification source work parameter, caching that parameter as XML in a distributed cache. The
 * cache key includes a timestamp that is refreshed when the ContractorDataVerificationSource
 * parameter changes. The next read then builds a new key, misses, and reloads the value from the
 * work parameters repository. Both public properties go through the same cached lookup on every
 * access.
 */
using Microsoft.Extensions.Caching.Distributed;
using PrilaDex.Common.Business.Interfaces.Settings.Enums;
using PrilaDex.Common.Business.Interfaces.Settings.Repositories;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Extensions;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.FK.Api.Interfaces.Enums;
using PrilaDex.FK.Api.Interfaces.Repositories;
using System;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class TaxPayerSettingsRepository : ITaxPayerSettingsRepository
    {
        public class ContractorDataVerificationSetting
        {
            public ContractorDataVerificationSource Source { get; set; }
        }

        private readonly IWorkParametersRepository workParametersRepository;
        private readonly IDistributedCache _distributedCache;
        private readonly DistributedCacheHelper _cacheHelper;
        
        /// <summary>
        /// Part of the cache key; it is set at construction, so a new instance starts with a fresh
        /// key.
        /// </summary>
        private DateTime _cacheTimePart = DateTime.Now;
        private readonly object lockObject = new object();

        public TaxPayerSettingsRepository(IWorkParametersRepository workParametersRepository, IDistributedCache distributedCache, DistributedCacheHelper cacheHelper)
        {
            this.workParametersRepository = workParametersRepository;
            _distributedCache = distributedCache;
            _cacheHelper = cacheHelper;
            workParametersRepository.WorkParametersChanged += WorkParametersRepository_WorkParametersChanged;
        }

        private void WorkParametersRepository_WorkParametersChanged(object sender, WorkParametersChangedEventArgs e)
        {
            if (e.ParameterName == "ContractorDataVerificationSource")
            {
                // Changing the key part makes later reads miss; entries under the previous key are
                // not removed and are simply no longer read.
                _cacheTimePart = DateTime.Now;
            }
        }

        public TaxPayerCheckStatusServiceType TaxPayerCheckStatusServices
        {
            get 
            {
                // A SOAP source gives SOAP | MEZ and any other source gives JSON | MEZ, so MEZ is
                // always included.
                return
                    (GetContractorDataVerificationSource() == ContractorDataVerificationSource.MIN_FIN_SERVICES_SOAP
                        ? TaxPayerCheckStatusServiceType.MIN_FIN_SERVICES_SOAP
                        : TaxPayerCheckStatusServiceType.MIN_FIN_SERVICES_JSON)
                    | TaxPayerCheckStatusServiceType.MEZ;
            }
        }

        public TaxPayerDataProviderServiceType TaxPayerDataProviderServices
        {
            get
            {
                // Only KSEF maps to its own provider; every other source uses the JSON provider.
                if (GetContractorDataVerificationSource() == ContractorDataVerificationSource.KSEF)
                    return TaxPayerDataProviderServiceType.KSEF;
                return TaxPayerDataProviderServiceType.MIN_FIN_SERVICES_JSON;
            }
        }

        private ContractorDataVerificationSource GetContractorDataVerificationSource()
        {
            var key = _cacheHelper.GetCacheKey(nameof(TaxPayerSettingsRepository), nameof(ContractorDataVerificationSetting), _cacheTimePart.ToString());

            // The lock keeps the read, load and write steps from interleaving between threads
            // using this instance; it does not coordinate other processes that share the cache.
            lock(lockObject)
            {
                var value = _distributedCache.GetFromXml<ContractorDataVerificationSetting>(key);
                if (value == null)
                {
                    value = new ContractorDataVerificationSetting()
                    {
                        Source = workParametersRepository.GetContractorDataVerificationSource()
                    };
                    _distributedCache.SetAsXml(key, value, _cacheHelper.EntryOptionsLong);
                }

                return value.Source;
            }
        }
    }
}
