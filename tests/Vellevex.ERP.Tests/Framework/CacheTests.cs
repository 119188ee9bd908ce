/*
 * Exercises the process-wide in-memory cache: adding with and without an expiry, typed reads,
 * removal by key or key prefix, clearing, and the compute-once FromCache helpers, plus the cache
 * key builder.
 */
using Fenvanex.Framework.Net.Cache;
using Xunit;

namespace Vellevex.ERP.Tests.Framework;

public class CacheTests
{
    /// <summary>
    /// Instance is one shared cache, so each test uses its own keys, and ClearCache empties it for
    /// any code in the process.
    /// </summary>
    private readonly MemoryCacheManager _cache = MemoryCacheManager.Instance;

    [Fact]
    public void Add_get_remove_by_key_and_by_prefix_then_clear()
    {
        _cache.AddToCache("client-1", "Dupont");
        _cache.AddToCache("client-2", "Martin", 5);
        _cache.AddToCache("devis-1", "D0001", TimeSpan.FromMinutes(1));
        Assert.Equal("Dupont", _cache.GetFromCache<string>("client-1"));
        // Reading a key as the wrong type gives null rather than throwing.
        Assert.Null(_cache.GetFromCache<List<string>>("client-1"));

        _cache.RemoveFromCache("client-1");
        Assert.Null(_cache.GetFromCache("client-1"));
        Assert.Equal("Martin", _cache.GetFromCache("client-2"));

        // With startWith, every key beginning with "client" is removed, and "devis-1" stays.
        _cache.RemoveFromCache("client", startWith: true);
        Assert.Null(_cache.GetFromCache("client-2"));
        Assert.Equal("D0001", _cache.GetFromCache("devis-1"));

        _cache.ClearCache();
        Assert.Null(_cache.GetFromCache("devis-1"));
    }

    [Fact]
    public async Task FromCache_computes_once_and_does_not_keep_a_null_result()
    {
        var calls = 0;
        string Compute() { calls++; return "valeur"; }
        Assert.Equal("valeur", _cache.FromCache("calc", Compute));
        // The overload with a duration finds the value cached by the first call, so Compute has
        // run only once.
        Assert.Equal("valeur", _cache.FromCache("calc", 10, Compute));
        Assert.Equal(1, calls);

        // A null result is not cached, so the async call below computes "ensuite" and stores it.
        Assert.Null(_cache.FromCache<string>("vide", () => null));
        Assert.Equal("ensuite", await _cache.FromCacheAsync("vide", () => Task.FromResult("ensuite")));
        Assert.Equal("ensuite", await _cache.GetFromCacheAsync<string>("vide"));
        // A blank key is rejected with ArgumentException.
        Assert.Throws<ArgumentException>(() => _cache.FromCache(" ", Compute));
    }

    [Fact]
    public void Cache_key_joins_name_and_values()
    {
        // Name and values are joined with "-" and a null becomes empty: "devis", 12, null, "fr"
        // give "devis-12--fr".
        Assert.Equal("devis-12--fr", KeyHelper.GetCacheKey("devis", 12, null, "fr"));
    }
}
