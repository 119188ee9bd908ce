namespace Vellevex.ERP.Model.Extensions
{
	public static class UriExtensions
	{
		/// <summary>
		/// Replaces the last path segment when it equals fromSegment, ignoring case, and keeps its
		/// trailing slash; the other parts of the URI are kept. originalUri must be absolute, or
		/// the Uri constructor throws.
		/// </summary>
		public static string TransformLastSegment(this string originalUri, string fromSegment, string toSegment)
		{
			// Créer un objet Uri à partir de l'URI d'origine
			var uri = new Uri(originalUri);

			// Diviser les segments de l'URI
			var segments = uri.Segments;

			// Vérifier si le dernier segment contient 'fromSegment'
			if (segments.Length > 0 && segments[^1].Equals(fromSegment + "/", StringComparison.OrdinalIgnoreCase))
			{
				// Remplacer le dernier segment par 'toSegment' 
				segments[^1] = toSegment + "/";
			}
			else if (segments.Length > 0 && segments[^1].Equals(fromSegment, StringComparison.OrdinalIgnoreCase))
			{
				// Remplacer le dernier segment par 'toSegment' 
				segments[^1] = toSegment;
			}

			// Reconstruire le chemin avec les segments modifiés
			var newPath = string.Join("", segments);

			// Créer une nouvelle URI avec le chemin modifié
			var uriBuilder = new UriBuilder(uri)
			{
				Path = newPath
			};

			return uriBuilder.ToString();
		}
	}
}
