/*
 * Supplies the fixed fr-FR culture used to format quotation event dates.
 */
using System.Globalization;

namespace Vellevex.ERP.Model.Constants
{
	public static class Globalization
	{
		public static CultureInfo ApplicationCulture => CultureInfo.GetCultureInfo("fr-FR");
	}
}
