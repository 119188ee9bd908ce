namespace Vellevex.ERP.UI.Shared.Extensions;
public static class DownloadHelper
{
	/// <summary>
	/// Télécharge un fichier dans le dossier temporaire, en donnant la progression (taille totale, octets reçus, pourcentage)
	/// </summary>
	/// <returns>le chemin du fichier téléchargé</returns>
	public static async Task<string> DownloadFileInTemporaryFolderAsync(string uri, Action<long?, long, double?> progress)
	{
		using var client = new HttpClient();
		// ResponseHeadersRead returns once the headers arrive, so the body is copied and progress
		// is reported as data comes in.
		using var response = await client.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead);
		response.EnsureSuccessStatusCode();

		var totalSize = response.Content.Headers.ContentLength;
		// The name is the last segment of the URI path. An existing temp file with that name is
		// overwritten by File.Create.
		var filePath = Path.Combine(Path.GetTempPath(), Path.GetFileName(new Uri(uri).LocalPath));
		using var source = await response.Content.ReadAsStreamAsync();
		using var target = File.Create(filePath);

		var buffer = new byte[81920];
		long received = 0;
		int read;
		while((read = await source.ReadAsync(buffer)) > 0)
		{
			await target.WriteAsync(buffer.AsMemory(0, read));
			received += read;
			// The percentage is null when Content-Length is missing or zero. The total size is
			// then null or zero as well.
			progress?.Invoke(totalSize, received, totalSize > 0 ? received * 100d / totalSize : null);
		}
		return filePath;
	}
}
