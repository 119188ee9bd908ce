/*
 * Joins a name and values with hyphens into a cache key: ("user", 5, null) gives "user-5-".
 */
using System.Linq;

namespace Fenvanex.Framework.Net.Cache;

public static class KeyHelper
{
    public static string GetCacheKey(string keyname, params object[] values)
    {
        return values.Aggregate(keyname,
            (current, o) => current + "-" + (o != null ? o.ToString() : null));
    }
}
