/*
 * Backs the cache API with the process-wide MemoryCache.Default and exposes it through one lazily
 * created instance, since the constructor is private. Each entry gets an absolute expiry fixed at
 * insert time from minutes, then a time span, then the 60-minute default, in that order of
 * precedence. The async hooks yield once and then run the synchronous logic, so they do no
 * separate asynchronous I/O. Prefix removal and clearing go back through the public
 * RemoveFromCache, so they also honor IsActivated.
 */
using System;
using System.Linq;
using System.Runtime.Caching;
using System.Threading.Tasks;

namespace Fenvanex.Framework.Net.Cache;

/// <summary>
/// Cache manager used by the in-memory cache provider
/// Singleton base
/// </summary>
public class MemoryCacheManager : BaseCacheProvider
{
    #region Static fields

    /// <summary>
    /// Lazy gives single creation on first access to Instance or Instance2, and both return the
    /// same object.
    /// </summary>
    private static readonly Lazy<MemoryCacheManager> LazyInstance =
        new(() => new MemoryCacheManager());

    /// <summary>
    /// Public and shared, so any other code in the process that uses MemoryCache.Default sees and
    /// changes the same entries.
    /// </summary>
    public static readonly ObjectCache Cache = MemoryCache.Default;

    #endregion

    #region Constructors

    /// <summary>
    /// Private constructor, singleton!!!
    /// </summary>
    private MemoryCacheManager()
    {
    }

    #endregion

    #region Public properties

    /// <summary>
    /// Singleton entry point
    /// </summary>
    public static MemoryCacheManager Instance => LazyInstance.Value;

    /// <summary>
    /// Alias for Instance
    /// </summary>
    public static MemoryCacheManager Instance2 => LazyInstance.Value;

    #endregion

    #region Public methods

    /// <inheritdoc />
    public override void ClearCache()
    {
        // Removes each key separately and in parallel through RemoveFromCache, which does nothing
        // while caching is inactive.
        Cache.Cast<System.Collections.DictionaryEntry>()
            .Select(de => de.Key.ToString())
            .AsParallel()
            .ForAll(k => RemoveFromCache(k));
    }

    #endregion

    #region Private provider methods

    protected override T AddToProvider<T>(string key, T data, double? minutesToCache = null,
        TimeSpan? timeToCache = null)
    {
        var policy = new CacheItemPolicy { Priority = CacheItemPriority.Default };

        if (minutesToCache != null)
        {
            // Minutes take precedence when both values are given; for example, 2.5 minutes sets
            // the expiry 150 seconds from now.
            policy.AbsoluteExpiration = DateTimeOffset.Now.AddMinutes((double)minutesToCache);
        }
        else if (timeToCache != null)
        {
            policy.AbsoluteExpiration = DateTimeOffset.Now.Add((TimeSpan)timeToCache);
        }
        else
        {
            policy.AbsoluteExpiration = DateTimeOffset.Now.AddMinutes(DefaultCacheDuration);
        }

        // Set inserts a new entry or overwrites an existing one with the same key, replacing its
        // expiry policy.
        Cache.Set(key, data, policy);
        return data;
    }

    protected override T GetFromProvider<T>(string key)
    {
        // The as cast yields null both for a missing key and for a value of another type, so a
        // type mismatch looks like a miss.
        return Cache[key] as T;
    }

    protected override void RemoveFromProvider(string key, bool startWith = false)
    {
        if (startWith)
        {
            // Uses a culture-sensitive StartsWith with key as the prefix; for example, "user-5"
            // matches both "user-5" and "user-50".
            foreach (string s in (Cache.Where(d => d.Key.ToString().StartsWith(key))).Select(d => d.Key))
            {
                RemoveFromCache(s);
            }

            return;
        }

        if (Cache.Contains(key))
        {
            Cache.Remove(key);
        }
    }

    #endregion

    #region Private provider async methods

    protected override async Task<T> AddToProviderAsync<T>(string key, T data, double? minutesToCache = null,
        TimeSpan? timeToCache = null)
    {
        // Yield makes the method return to its caller before the synchronous work runs.
        await Task.Yield();
        return AddToProvider(key, data, minutesToCache, timeToCache);
    }

    protected override async Task<T> GetFromProviderAsync<T>(string key)
    {
        await Task.Yield();
        return GetFromProvider<T>(key);
    }

    protected override async Task RemoveFromProviderAsync(string key, bool startWith = false)
    {
        await Task.Yield();
        RemoveFromProvider(key, startWith);
    }

    /// <inheritdoc />
    public override async Task ClearCacheAsync()
    {
        await Task.Yield();
        ClearCache();
    }
    #endregion
}
