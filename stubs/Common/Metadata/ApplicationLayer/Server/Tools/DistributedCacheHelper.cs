// Stand-in for the maker's shared framework (PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools):
// keys and entry options of the distributed cache.
using System;
using Microsoft.Extensions.Caching.Distributed;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools
{
    /// <summary>
    /// Builds cache keys and gives the entry options of long-lived cache entries.
    /// </summary>
    public class DistributedCacheHelper
    {
        /// <summary>Options of an entry kept for long: one hour since its last use.</summary>
        public DistributedCacheEntryOptions EntryOptionsLong { get; } = new DistributedCacheEntryOptions
        {
            SlidingExpiration = TimeSpan.FromHours(1)
        };

        /// <summary>The parts joined with ':', e.g. "Repository:Setting:stamp".</summary>
        public string GetCacheKey(params string[] parts)
        {
            return string.Join(":", parts);
        }
    }
}
