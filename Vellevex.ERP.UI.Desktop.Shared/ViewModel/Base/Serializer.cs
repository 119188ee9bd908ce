/*
 * Saves and loads any object as JSON in a per-user file under the application data folder, one
 * file per base name. Each call builds a short-lived inner serializer that takes the account store
 * from the default service locator. Save errors are discarded, and a failed load returns a new
 * default instance.
 */
using CommunityToolkit.Mvvm.DependencyInjection;

using Newtonsoft.Json;

using System;
using System.IO;
using System.Reflection;

using Vellevex.ERP.UI.Shared;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

public static class Serializer
{
	public static void Serialize<T>(this T myObject, string? baseName = null)
	{
		var serializer = new AppSerializer<T>();
		serializer.Serialize(myObject, baseName);
	}

	public static T Deserialize<T>(string? baseName = null)
	{
		var serializer = new AppSerializer<T>();
		return serializer.Deserialize(baseName);
	}

	private class AppSerializer<T>
	{
		private readonly AccountStore _accountStore;

		public AccountStore AccountStore => _accountStore;

		/// <summary>
		/// Defaults to the full type name, so each type gets its own file unless a base name is
		/// given.
		/// </summary>
		private string SerializeBaseName { get; set; } = typeof(T).ToString();

		internal AppSerializer()
		{
			_accountStore = Ioc.Default.GetRequiredService<AccountStore>();
		}

		/// <summary>
		/// With user id 7 and base name Foo this gives 7-Foo.dat; a missing user or id gives
		/// 0-Foo.dat.
		/// </summary>
		private string SerializedName => $"{AccountStore?.CurrentUser?.Id ?? 0}-{SerializeBaseName}.dat";

		/// <summary>
		/// Uses a folder named after the entry assembly, or the application data root itself when
		/// no name is found.
		/// </summary>
		private static string SerializedFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Assembly.GetEntryAssembly()?.GetName()?.Name ?? string.Empty);

		private string SerializedPath => Path.Combine(SerializedFolder, SerializedName);

		internal void Serialize(T myObject, string? baseName)
		{
			try
			{
				// Set before the path is read so that SerializedPath uses this name.
				SerializeBaseName = baseName ?? typeof(T).ToString();

				CheckDirectory();

				File.WriteAllText(SerializedPath, JsonConvert.SerializeObject(myObject));
			}
			catch
			{
			}
		}

		internal T Deserialize(string? baseName = null)
		{
			SerializeBaseName = baseName ?? typeof(T).ToString();

			try
			{
				CheckDirectory();

				if (File.Exists(SerializedPath))
				{
					var deserialize = JsonConvert.DeserializeObject<T>(File.ReadAllText(SerializedPath));
					// A file holding literal null deserializes to null and falls through to a new
					// instance.
					if (deserialize != null)
					{
						return deserialize;
					}
				}
			}
			catch
			{
			}
			// Sits outside the try, so a T without a public parameterless constructor throws to
			// the caller.
			return Activator.CreateInstance<T>();
		}

		private static void CheckDirectory()
		{
			if (!Directory.Exists(SerializedFolder))
			{
				Directory.CreateDirectory(SerializedFolder);
			}
		}
	}
}
