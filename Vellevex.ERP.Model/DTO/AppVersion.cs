/*
 * Parses a dotted version string into three optional numbers and compares two versions part by
 * part; IsCorrect is true only when all three parts were parsed.
 */
namespace Vellevex.ERP.Model.DTO
{
	public class AppVersion
	{
		public int? Major { get; set; }
		public int? Minor { get; set; }
		public int? Revision { get; set; }

		public bool IsCorrect
		{
			get
			{
				return Major.HasValue
					&& Minor.HasValue
					&& Revision.HasValue;
			}
		}

		public AppVersion(string input)
		{
			//version non renseignée
			if (input != null)
			{
				string[] values = input.Split('.');

				//si les 3 chiffres ont été trouvés
				if (values != null && values.Length >= 3 && int.TryParse(values[0], out int major)
					&& int.TryParse(values[1], out int minor)
					&& int.TryParse(values[2], out int revision)
					)
				{
					Major = major;
					Minor = minor;
					Revision = revision;
				}
			}
		}

		public bool IsGreaterThan(AppVersion appVersionRequest)
		{
			// A lifted comparison with a null part yields false, so an unparsed version is never
			// greater. Equal versions also return false.
			if (Major > appVersionRequest.Major) return true;

			if (Major == appVersionRequest.Major)
			{
				if (Minor > appVersionRequest.Minor) return true;

				if (Minor == appVersionRequest.Minor)
				{
					if (Revision > appVersionRequest.Revision) return true;
				}
			}

			return false;
		}
	}
}
