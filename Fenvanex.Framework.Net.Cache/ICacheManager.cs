using System;
using System.Threading.Tasks;

namespace Fenvanex.Framework.Net.Cache;

/// <summary>
/// This class offers a set of methods that covers, adding an item to the cache,
/// gets an item from the cache and removes an item from the cache. including
/// clearing the cache. 
/// also, some async alternatives.
/// </summary>
public interface ICacheManager
{
    /// <summary>
    /// Are the options set for the cache provider enabled and active?
    /// </summary>
    bool IsActivated { get; }

    /// <summary>
    /// Add an object to the cache using the default cache duration
    /// </summary>
    /// <param name="key"></param>
    /// <param name="data"></param>
    void AddToCache(string key, object data);

    /// <summary>
    /// Add an object to the cache until a specified number of minutes passes
    /// </summary>
    /// <param name="key"></param>
    /// <param name="data"></param>
    /// <param name="minutesToCache"></param>
    void AddToCache(string key, object data, double minutesToCache);

    /// <summary>
    /// Add an object to the cache until a specified time span passes
    /// </summary>
    /// <param name="key"></param>
    /// <param name="data"></param>
    /// <param name="timeToCache"></param>
    void AddToCache(string key, object data, TimeSpan timeToCache);

    /// <summary>
    /// Retrieve a strongly typed cached value based on it's key
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="key"></param>
    /// <returns></returns>
    T GetFromCache<T>(string key) where T : class;

    /// <summary>
    /// Retrieve a cached object based on it's key
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    object GetFromCache(string key);

    /// <summary>
    /// Removes a single cache item from the cache. it accepts a (key) as a param
    /// </summary>
    /// <param name="key"></param>
    /// <param name="startWith">set if the you intent to use the key as a startWith pattern</param>
    void RemoveFromCache(string key, bool startWith = false);

    /// <summary>
    /// Remove all of the cached items
    /// </summary>
    void ClearCache();

    /// <summary>
    /// Lets you pass shortcut generic funtion that will make sure it will
    /// first check the cache, fallback to execute and update the cache if needed.
    /// This version accepts the cache duration on the first parameter
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="cachekey"></param>
    /// <param name="minutesToCache"></param>
    /// <param name="actionFunction"></param>
    /// <returns></returns>
    T FromCache<T>(string cachekey, double minutesToCache, Func<T> actionFunction) where T : class;

    /// <summary>
    /// Lets you pass shortcut generic funtion that will make sure it will
    /// first check the cache, fallback to execute and update the cache if needed.
    /// This version uses the default cache durtation
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="cachekey"></param>
    /// <param name="actionFunction"></param>
    /// <returns></returns>
    T FromCache<T>(string cachekey, Func<T> actionFunction) where T : class;

    /// <summary>
    /// Add an object to the cache using the default cache duration - Async
    /// </summary>
    /// <param name="key"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    Task AddToCacheAsync(string key, object data);

    /// <summary>
    /// Add an object to the cache until a specified number of minutes passes
    /// </summary>
    /// <param name="key"></param>
    /// <param name="data"></param>
    /// <param name="minutesToCache"></param>
    /// <returns></returns>
    Task AddToCacheAsync(string key, object data, double minutesToCache);

    /// <summary>
    /// Add an object to the cache until a specified time span passes
    /// </summary>
    /// <param name="key"></param>
    /// <param name="data"></param>
    /// <param name="timeToCache"></param>
    /// <returns></returns>
    Task AddToCacheAsync(string key, object data, TimeSpan timeToCache);

    /// <summary>
    /// Retrieve a strongly typed cached value based on it's key
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="key"></param>
    /// <returns></returns>
    Task<T> GetFromCacheAsync<T>(string key) where T : class;

    /// <summary>
    /// Retrieve a cached object based on it's key
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    Task<object> GetFromCacheAsync(string key);

    /// <summary>
    /// Removes a single cache item from the cache. it accepts a (key) as a param
    /// </summary>
    /// <param name="key"></param>
    /// <param name="startWith">set if the you intent to use the key as a startWith pattern</param>
    /// <returns></returns>
    Task RemoveFromCacheAsync(string key, bool startWith = false);

    /// <summary>
    /// Remove all of the cached items
    /// </summary>
    /// <returns></returns>
    Task ClearCacheAsync();

    /// <summary>
    /// Lets you pass async shortcut generic funtion that will make sure it will
    /// first check the cache, fallback to execute and update the cache if needed.
    /// This version accepts the cache duration on the first parameter
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="cachekey"></param>
    /// <param name="minutesToCache"></param>
    /// <param name="actionFunctionAsync"></param>
    /// <returns></returns>
    Task<T> FromCacheAsync<T>(string cachekey, double minutesToCache, Func<Task<T>> actionFunctionAsync)
        where T : class;

    /// <summary>
    /// Lets you pass shortcut async generic funtion that will make sure it will
    /// first check the cache, fallback to execute and update the cache if needed.
    /// This version uses the default cache durtation
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="cachekey"></param>
    /// <param name="actionFunctionAsync"></param>
    /// <returns></returns>
    Task<T> FromCacheAsync<T>(string cachekey, Func<Task<T>> actionFunctionAsync) where T : class;
}
