/*
 * Adds ForEach to any sequence. It runs an action on each item in enumeration order, optionally
 * passing the item's zero-based position.
 */
namespace Vellevex.ERP.Model.Extensions
{
	public static class IEnumerableExtensions
	{
		#region ResultAggregators

		#region ForEach

		/// <summary>
		/// Both overloads throw ArgumentNullException for a null source or action before
		/// enumerating anything.
		/// </summary>
		public static void ForEach<T>(this IEnumerable<T> source, Action<T>? action)
		{
			if (source == null) throw new ArgumentNullException("source");
			if (action == null) throw new ArgumentNullException("action");

			foreach (var item in source) action(item);
		}

		public static void ForEach<T>(this IEnumerable<T> source, Action<T, int> action)
		{
			if (source == null) throw new ArgumentNullException("source");
			if (action == null) throw new ArgumentNullException("action");

			int index = 0;
			// The post-increment passes the current value before adding one, so the first item
			// gets 0.
			foreach (T item in source) action(item, index++);
		}

		#endregion ForEach
		#endregion ResultAggregators
	}
}
