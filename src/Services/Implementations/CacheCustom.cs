/*
 * Wraps the registered memory cache: entries go in with no expiration options, come back out
 * typed, and are removed by key, by key fragment or all at once.
 */
using BLL.Services.Constracts;
using Microsoft.Extensions.Caching.Memory;

namespace BLL.Services.Implementations
{
    /// <summary>
    /// Hands on to the registered MemoryCache. A missing key reads as default(T).
    /// </summary>
    public class CacheCustom : ICacheCustom
    {
        private readonly MemoryCache _cache;

        public CacheCustom(IMemoryCache cache)
        {
            // The cast reaches Keys and Clear, which IMemoryCache lacks; any other IMemoryCache
            // implementation makes this line throw InvalidCastException.
            _cache = (MemoryCache)cache;
        }

        public void Set(string key, object value)
        {
            _cache.Set(key, value);
        }

        public T Get<T>(string key)
        {
            return _cache.Get<T>(key)!;
        }

        public void Remove(string key)
        {
            _cache.Remove(key);
        }

        public void ClearAll()
        {
            _cache.Clear();
        }

        public void ClearContains(string key)
        {
            // Only string keys, matched case-sensitively, are checked, and the matches are copied
            // to a list before removal; "store:" drops "store:1" but keeps "product:1".
            foreach (var cacheKey in _cache.Keys.OfType<string>().Where(x => x.Contains(key)).ToList())
            {
                _cache.Remove(cacheKey);
            }
        }
    }
}
