namespace Vellevex.ERP.Model.Constants
{
	/// <summary>
	/// Gives "service/action" with no leading slash, for example "orders/list".
	/// </summary>
	public static class Routes
	{
		/// <summary>Route relative à l'adresse de base de l'API web</summary>
		public static string GetFullRoute(string service, string action) => $"{service}/{action}";
	}
}
