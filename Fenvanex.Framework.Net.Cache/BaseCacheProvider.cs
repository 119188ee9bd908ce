/*
 * Implements the public cache API once and sends every add, get, remove and read-through call
 * through an activation check before it reaches the abstract provider hooks that subclasses
 * supply. IsActivated comes lazily from the virtual InitIsActivated on first read and then stays
 * fixed for the life of the instance. When inactive, adds and removes do nothing, gets return
 * null, and the FromCache methods just run the supplied factory without caching. The add overloads
 * funnel into one private helper that passes a minute count, a time span or neither, and the
 * provider picks the expiry from whichever is set.
 */
using System;
using System.Threading.Tasks;

namespace Fenvanex.Framework.Net.Cache;

/// <summary>
/// Base cache provider, implmenets all of the ICacheManager common members
/// </summary>
public abstract class BaseCacheProvider : ICacheManager
{
    #region Private fields

    /// <summary>
    /// Holds the activation flag; it is evaluated only once, on the first read of IsActivated, so
    /// later changes to what InitIsActivated would report are not seen.
    /// </summary>
    private readonly Lazy<bool> _lazyIsActivated;

    #endregion

    #region Constructors

    protected BaseCacheProvider()
    {
        // Wrapping the virtual call in Lazy keeps it out of the base constructor, so an override
        // runs only after the derived constructor body has finished.
        _lazyIsActivated = new Lazy<bool>(InitIsActivated);
    }

    #endregion

    #region Constants

    /// <summary>
    /// Default cache duration is 60 mins
    /// </summary>
    protected const int DefaultCacheDuration = 60;

    #endregion

    #region Abstract methods

    //Clear methods
    /// <inheritdoc />
    public abstract void ClearCache();

    //provider method
    protected abstract T AddToProvider<T>(string key, T data, double? minutesToCache = null,
        TimeSpan? timeToCache = null) where T : class;

    //provider method
    protected abstract T GetFromProvider<T>(string key) where T : class;

    //provider method
    protected abstract void RemoveFromProvider(string key, bool startWith = false);

    //Clear methods async
    /// <inheritdoc />
    public abstract Task ClearCacheAsync();

    //provider method
    protected abstract Task<T> AddToProviderAsync<T>(string key, T data, double? minutesToCache = null,
        TimeSpan? timeToCache = null) where T : class;

    //provider method
    protected abstract Task<T> GetFromProviderAsync<T>(string key) where T : class;

    //provider method
    protected abstract Task RemoveFromProviderAsync(string key, bool startWith = false);

    #endregion

    #region Public properties

    /// <inheritdoc />
    public bool IsActivated => _lazyIsActivated.Value;

    #endregion

    #region Public methods

    //Add methods
    /// <inheritdoc />
    public void AddToCache(string key, object data)
    {
        // Neither duration is given, so the provider falls back to its default duration.
        AddToCacheGeneral(key, data);
    }

    /// <inheritdoc />
    public void AddToCache(string key, object data, double minutesToCache)
    {
        AddToCacheGeneral(key, data, minutesToCache);
    }

    /// <inheritdoc />
    public void AddToCache(string key, object data, TimeSpan timeToCache)
    {
        // Minutes are passed as null so that the time span is the value the provider acts on.
        AddToCacheGeneral(key, data, null, timeToCache);
    }

    //Get methods
    /// <inheritdoc />
    public T GetFromCache<T>(string key) where T : class
    {
        // When inactive, a lookup behaves as a cache miss and never touches the provider.
        if (!IsActivated)
        {
            return default;
        }

        return GetFromProvider<T>(key);
    }

    /// <inheritdoc />
    public object GetFromCache(string key)
    {
        // Uses T = object, so any stored value comes back without a type filter.
        return GetFromCache<object>(key);
    }

    //Remove methods
    /// <inheritdoc />
    public void RemoveFromCache(string key, bool startWith = false)
    {
        // Removal is a no-op while caching is inactive.
        if (!IsActivated)
        {
            return;
        }

        RemoveFromProvider(key, startWith);
    }

    //From cache methods
    /// <inheritdoc />
    public T FromCache<T>(string cachekey, double minutesToCache, Func<T> actionFunction) where T : class
    {
        return FromCacheInternal(cachekey, actionFunction, minutesToCache);
    }

    /// <inheritdoc />
    public T FromCache<T>(string cachekey, Func<T> actionFunction) where T : class
    {
        return FromCacheInternal(cachekey, actionFunction);
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Shared path for the three AddToCache overloads; data is typed as object, so AddToProvider
    /// runs with T = object and its return value is discarded.
    /// </summary>
    private void AddToCacheGeneral(string key, object data, double? minutesToCache = null,
        TimeSpan? timeToCache = null)
    {
        if (!IsActivated)
        {
            return;
        }

        AddToProvider(key, data, minutesToCache, timeToCache);
    }

    /// <summary>
    /// Read-through helper behind both FromCache overloads. When inactive, the factory runs
    /// directly and no key check is made; otherwise a blank key throws ArgumentException and a null
    /// factory throws before the provider is read. A hit returns the cached value and the factory
    /// is not called.
    /// </summary>
    private T FromCacheInternal<T>(string key, Func<T> actionFunction, double? minutesToCache = null,
        TimeSpan? timeToCache = null)
        where T : class
    {
        if (!IsActivated)
        {
            return actionFunction();
        }

        if (string.IsNullOrWhiteSpace(key))
        {
            throw new ArgumentException(null, nameof(key));
        }

        if (actionFunction == null)
        {
            throw new ArgumentNullException(nameof(actionFunction));
        }

        var data = GetFromProvider<T>(key);
        if (data == null)
        {
            data = actionFunction();
            if (data != null)
            {
                // Returns what the provider hands back after storing, with the caller's duration
                // or the provider default.
                return AddToProvider(key, data, minutesToCache, timeToCache);
            }

            // Null results are never stored, so every later call with this key runs the factory
            // again until it yields a value.
            return null;
        }

        return data;
    }

    //Add methods
    /// <inheritdoc />
    public Task AddToCacheAsync(string key, object data)
    {
        return AddToCacheGeneralAsync(key, data);
    }

    /// <inheritdoc />
    public Task AddToCacheAsync(string key, object data, double minutesToCache)
    {
        return AddToCacheGeneralAsync(key, data, minutesToCache);
    }

    /// <inheritdoc />
    public Task AddToCacheAsync(string key, object data, TimeSpan timeToCache)
    {
        return AddToCacheGeneralAsync(key, data, null, timeToCache);
    }

    //Get methods
    /// <inheritdoc />
    public Task<T> GetFromCacheAsync<T>(string key) where T : class
    {
        if (!IsActivated)
        {
            // A completed task holding null matches the synchronous miss behavior.
            return Task.FromResult<T>(null);
        }

        return GetFromProviderAsync<T>(key);
    }

    /// <inheritdoc />
    public Task<object> GetFromCacheAsync(string key)
    {
        return GetFromCacheAsync<object>(key);
    }

    //Remove methods
    /// <inheritdoc />
    public Task RemoveFromCacheAsync(string key, bool startWith = false)
    {
        if (!IsActivated)
        {
            // A completed task stands for the skipped removal; its false value carries no meaning
            // to callers, who see it only as a Task.
            return Task.FromResult(false);
        }

        return RemoveFromProviderAsync(key, startWith);
    }
    
    //From cache methods
    /// <inheritdoc />
    public Task<T> FromCacheAsync<T>(string cachekey, double minutesToCache, Func<Task<T>> actionFunctionAsync)
        where T : class
    {
        return FromCacheInternalAsync(cachekey, actionFunctionAsync, minutesToCache);
    }

    /// <inheritdoc />
    public Task<T> FromCacheAsync<T>(string cachekey, Func<Task<T>> actionFunctionAsync) where T : class
    {
        return FromCacheInternalAsync(cachekey, actionFunctionAsync);
    }

    /// <summary>
    /// Async twin of AddToCacheGeneral; when inactive it returns an already completed task instead
    /// of calling the provider.
    /// </summary>
    private Task AddToCacheGeneralAsync(string key, object data, double? minutesToCache = null,
        TimeSpan? timeToCache = null)
    {
        if (!IsActivated)
        {
            return Task.FromResult(false);
        }

        return AddToProviderAsync(key, data, minutesToCache, timeToCache);
    }

    /// <summary>
    /// Async counterpart of FromCacheInternal with the same order of checks, except that a blank
    /// key here throws ArgumentNullException. The provider read, the factory and the store are each
    /// awaited in turn, and a null factory result is returned without being stored.
    /// </summary>
    private async Task<T> FromCacheInternalAsync<T>(string key, Func<Task<T>> actionFunctionAsync,
        double? minutesToCache = null,
        TimeSpan? timeToCache = null)
        where T : class
    {
        if (!IsActivated)
        {
            return await actionFunctionAsync();
        }

        if (string.IsNullOrWhiteSpace(key))
        {
            throw new ArgumentNullException(nameof(key));
        }

        if (actionFunctionAsync == null)
        {
            throw new ArgumentNullException(nameof(actionFunctionAsync));
        }

        var data = await GetFromProviderAsync<T>(key);
        if (data == null)
        {
            data = await actionFunctionAsync();
            if (data != null)
            {
                return await AddToProviderAsync(key, data, minutesToCache, timeToCache);
            }

            return null;
        }

        return data;
    }


    #endregion

    #region Virtual methods

    /// <summary>
    /// Return the IsActivated value
    /// </summary>
    protected virtual bool InitIsActivated()
    {
        // The default is always active; an override returning false turns adds, gets, removes and
        // FromCache calls into pass-throughs or no-ops, while ClearCache is still passed to the
        // provider.
        return true;
    }

    #endregion
}
