using Fenvanex.Framework.Net.Core.Extensions;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.Extensions
{
	/// <summary>
	/// Text helpers for search, numbering formats, RTF, initials, e-mail checks and address
	/// parsing.
	/// </summary>
	public static class StringExtensions
	{

		/// <summary>
		/// Splits each accented letter into its base letter plus a combining mark, then drops the
		/// marks, so "é" becomes "e". A null text throws.
		/// </summary>
		public static string RemoveDiacritics(this string text)
		{
			var normalizedString = text.Normalize(NormalizationForm.FormD);
			var stringBuilder = new StringBuilder();

			foreach (char c in normalizedString)
			{
				var unicodeCategory = CharUnicodeInfo.GetUnicodeCategory(c);

				if (unicodeCategory != UnicodeCategory.NonSpacingMark)
				{
					stringBuilder.Append(c);
				}
			}

			// Recomposes what remains, so the result is back in composed form.
			return stringBuilder.ToString().Normalize(NormalizationForm.FormC);
		}

		/// <summary>
		/// True only when every space-separated term of filterText occurs in str, ignoring accents
		/// and case; "Crème" matches the filter "cre EM". A blank str gives false even for a blank
		/// filter; otherwise a blank filter gives true.
		/// </summary>
		public static bool FullContains(this string str, string filterText)
		{
			if (string.IsNullOrWhiteSpace(str))
				return false;

			if (string.IsNullOrWhiteSpace(filterText))
				return true;

			// Repeated spaces would produce empty terms, so those are dropped.
			var searches = filterText.Split(' ').Where(s => !string.IsNullOrWhiteSpace(s)).ToArray();

			return FullContains(str, searches);
		}

		private static bool FullContains(this string str, string[] searches)
		{
			if (string.IsNullOrWhiteSpace(str))
				return false;

			if (searches == null || !searches.Any())
				return true;

			if(searches != null)
				{
				// Both sides go through the same accent removal and upper-casing, so the
				// comparison is symmetric.
				var searchString = str.RemoveDiacritics().ToUpperInvariant();

				return searches.All(s => searchString.Contains(s.RemoveDiacritics().ToUpperInvariant()));
			}

			return false;
		}

		/// <summary>
		/// Permet de débanaliser un string de format avec numéro (correspondant par exemple a un code ou formaté)
		/// </summary>
		public static string Numbering_FormatSample(this string numberFormat, CounterInitialisationMode counterInitialisationMode, DateTime sampleDate, int? fiscalYearStartMonth)
		{
			//sample counter value
			int counterValue = 123_456_789;

			// Previews a format with a fixed nine-digit counter. "D" padding never truncates, so
			// [N5] still shows all nine digits.
			return numberFormat.Numbering_FormatNumber(counterValue, counterInitialisationMode, sampleDate, fiscalYearStartMonth);
		}

		/// <summary>
		/// Permet de débanaliser un string de format avec numéro (correspondant par exemple a un code ou formaté)
		/// </summary>
		public static string Numbering_FormatNumber(this string numberFormat, int counterValue, CounterInitialisationMode? counterInitialisationMode, DateTime sendingDate, int? fiscalYearStartMonth)
		{
			// A blank format yields an empty string, while an invalid [Nx] placeholder yields
			// null.
			if (string.IsNullOrWhiteSpace(numberFormat))
			{
				return string.Empty;
			}

			DateTime newSendingDate = sendingDate;

			//on récupère l'année à appliquer suivant le mode d'initialisation du compteur
			if (counterInitialisationMode == CounterInitialisationMode.FiscalYearStart ||
				counterInitialisationMode == CounterInitialisationMode.FiscalYearEnd)
			{
				//Utilisé par ex pour les comptes qui vont de septembre à octobre
				if (fiscalYearStartMonth.HasValue)
				{
					// fiscalYearStartMonth must be 1 to 12, or this constructor throws.
					var fiscalYearStartDate = new DateTime(sendingDate.Year, fiscalYearStartMonth.Value, 1);

					// A date before the start month belongs to the fiscal year that began the
					// previous year. With start month 9, a March date of year Y maps to a start in
					// Y-1.
					if(fiscalYearStartDate > sendingDate)
					{
						fiscalYearStartDate = fiscalYearStartDate.AddYears(-1);
					}

					// Only the year is used afterwards. [A4] and [A2] show the fiscal start year
					// (Y-1 in the example), or the year after it (Y) for FiscalYearEnd.
					if (counterInitialisationMode == CounterInitialisationMode.FiscalYearStart)
					{
						newSendingDate = new DateTime(fiscalYearStartDate.Year, 1, 1);
					}
					else if (counterInitialisationMode == CounterInitialisationMode.FiscalYearEnd)
					{
						newSendingDate = new DateTime(fiscalYearStartDate.Year + 1, 1, 1);
					}
				}
			}

			//on récupère le nombre de chiffres demandé depuis le format
			Regex rgxNxPlaceholder = new Regex(@"\[{1}N{1}\d{1}\]{1}");
			// Exactly one [Nx] placeholder is required; none or several return null. The counter
			// is left-padded to x digits, so 42 with [N5] gives "00042".
			MatchCollection mcNxPlaceholder = rgxNxPlaceholder.Matches(numberFormat);

			////plus d'une occurence de [Nx] dans le libellé, problème
			if (mcNxPlaceholder.Count != 1)
			{
				return null;
			}

			////on récupère le x, nombre de chiffres souhaité
			Regex rgxNx = new Regex(@"\d{1}");
			MatchCollection mcNx = rgxNx.Matches(mcNxPlaceholder[0].Groups[0].Value);

			////plus d'un chiffre dans le [Nx]?, problème
			if (mcNx.Count != 1)
			{
				return null;
			}

			////on récupère le chiffre x de [Nx]

			if (!int.TryParse(mcNx[0].Groups[0].Value, out int nx))
			{
				return null;
			}

			////limitation de 3 à 9 (risque collision avec d'autres placeholders type [A4])
			if (nx < 3 || nx > 9)
			{
				return null;
			}

			////récupération de la valeur du compteur formatée
			var counterNumber = counterValue.ToString("D" + nx.ToString());

			////remplacement de la valeur du placeholder par la valeur formatée du compteur
			var final = rgxNxPlaceholder.Replace(numberFormat, counterNumber);

			//remplacement des placeholders de date (A4) => année sur 4 chiffres
			Regex rgxA4Placeholder = new Regex(@"\[{1}A{1}4{1}\]{1}");
			// Year placeholders use the fiscal-adjusted date, and every occurrence is replaced.
			final = rgxA4Placeholder.Replace(final, string.Format("{0:yyyy}", newSendingDate));

			//remplacement des placeholders de date (A2) => année sur 2 chiffres
			Regex rgxA2Placeholder = new Regex(@"\[{1}A{1}2{1}\]{1}");
			final = rgxA2Placeholder.Replace(final, string.Format("{0:yy}", newSendingDate));

			//remplacement des placeholders de date (M2) => mois sur 2 chiffres
			Regex rgxM2Placeholder = new Regex(@"\[{1}M{1}2{1}\]{1}");
			// The month always comes from the actual sending date, never from the fiscal-adjusted
			// one.
			final = rgxM2Placeholder.Replace(final, string.Format("{0:MM}", sendingDate));

			return final;
		}

		/// <summary>
		/// Wraps plain text in a fixed RTF document using Segoe UI. Text without content is
		/// returned as is.
		/// </summary>
		public static string CreateRTFStringFromPlainText(this string plainText)
		{
			//sanitize 
			if (plainText.HasContent())
			{
				// Backslashes are escaped first, so the backslashes added before braces are not
				// doubled.
				var escapedText = plainText.Replace("\\", "\\\\").Replace("{", "\\{").Replace("}", "\\}");

				return @"{\rtf1\ansi\ansicpg1252\uc1\htmautsp\deff2{\fonttbl{\f0\fcharset0 Times New Roman;}{\f2\fcharset0 Segoe UI;}}{\colortbl\red0\green0\blue0;\red255\green255\blue255;}\loch\hich\dbch\pard\plain\ltrpar\itap0{\lang1033\fs12\f2\cf0 \cf0\ql{\f2 {\lang1036\ltrch "
									+ escapedText +
								@"}\li0\ri0\sa0\sb0\fi0\qc\par}" +
							  "\r\n} \r\n}";
			}

			return plainText;

		}

		public static string GenerateRandomString(int length)
		{
			if (length > 36)
			{
				length = 36;
			}

			// The "N" format of a GUID is 32 hex digits without hyphens, and the result is a
			// prefix of it.
			return Guid.NewGuid().ToString("N").Substring(0, length);
		}

		/// <summary>
		/// Builds initials from first and last name, skipping blank parts. If both are blank, the
		/// result is an empty string.
		/// </summary>
		internal static string GetInitiales(string firstName, string lastName)
		{
			var userFields = new List<string>();

			if (!string.IsNullOrWhiteSpace(firstName))
			{
				userFields.Add(firstName);
			}

			if (!string.IsNullOrWhiteSpace(lastName))
			{
				userFields.Add(lastName);
			}

			//aucun champs renseigné, on sort
			if (!userFields.Any())
			{
				return string.Empty;
			}

			return GetInitialesCore(userFields.ToArray());
		}

		private static string GetInitialesCore(params string[] user)
		{
			// Words are split on spaces and hyphens, so "Ab-Cd Ef" gives "ACE".
			string[] source = string.Join(' ', user).Split(' ').SelectMany(s => s.Split('-')).ToArray();
			return new string(source.Select(s => s.FirstOrDefault()).ToArray()).ToUpper();
		}

		/// <summary>
		/// Met la première lettre en majuscule
		/// </summary>
		public static string FirstCharToUpperAsSpan(this string input)
		{
			// Null or empty input returns an empty string, not null.
			if (string.IsNullOrEmpty(input))
				return string.Empty;

			Span<char> buffer = stackalloc char[1];
			// Only the first character is upper-cased, using the invariant culture; the rest is
			// kept unchanged.
			input.AsSpan(0, 1).ToUpperInvariant(buffer);
			return $"{buffer}{input.AsSpan(1)}";
		}

		/// <summary>
		/// Vérifie que l'adresse mail est correcte
		/// </summary>
		public static bool IsValidEmail(this string email)
		{
			// Null or empty input is false before the attribute runs. Only the format is checked,
			// not whether the mailbox exists.
			if (string.IsNullOrEmpty(email))
				return false;

			// Utilise EmailAddressAttribute pour vérifier le format
			var emailAttribute = new EmailAddressAttribute();
			return emailAttribute.IsValid(email);
		}

		/// <summary>
		/// Permet de découper une adresse en 2 : le code postal et la ville
		/// </summary>
		public static Tuple<string, string> TryGetZipCodeAndCityFromAddress(string fullAddress)
		{
			// Returns null for a blank address, or when no line holds a five-digit code followed
			// by a city.
			if (!string.IsNullOrWhiteSpace(fullAddress))
			{
				// Expression régulière pour capturer le code postal et la ville
				string pattern = @"(\d{5})\s+([\w\s-]+(?:\s+Cedex\s+\d+)?)";

				// Lines are scanned from last to first, so the last matching line wins. Trim also
				// removes a trailing \r.
				string[] lines = fullAddress.Split('\n');
				// On parcourt les lignes de la fin vers le début
				for (int i = lines.Length - 1; i >= 0; i--)
				{
					// Nettoyer la ligne
					string line = lines[i].Trim();

					// Group 1 is the five digits. Group 2 is the city, including an optional
					// "Cedex" suffix and its number.
					Match match = Regex.Match(line, pattern, RegexOptions.IgnoreCase);
					if (match.Success)
					{
						var postCode = match.Groups[1].Value; // Code postal
						var city = match.Groups[2].Value;     // Ville
						Console.WriteLine($"Code postal: {postCode}, Ville: {city}");
						return new Tuple<string, string>(postCode, city);
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Permet d'extraire le code postal d'un texte contenant l'adresse complête
		/// </summary>
		public static string TryGetZipCodeFromAddress(string fullAddress)
		{
			// Both helpers parse the full address again and return null when nothing matches.
			var zipCodeAndCityFromAddress = TryGetZipCodeAndCityFromAddress(fullAddress);

			return zipCodeAndCityFromAddress?.Item1;
		}

		/// <summary>
		/// Permet d'extraire la ville d'un texte contenant l'adresse complête
		/// </summary>
		public static string TryGeCityFromAddress(string fullAddress)
		{
			var zipCodeAndCityFromAddress = TryGetZipCodeAndCityFromAddress(fullAddress);

			return zipCodeAndCityFromAddress?.Item2;
		}

	}
}
