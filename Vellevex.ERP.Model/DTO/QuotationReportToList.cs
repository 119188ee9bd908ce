/*
 * One staff work report for a quotation. It holds the day's times from depot to site and back,
 * meal and driver flags, and a comment. Display strings read through the linked quotation and
 * staff with null-conditional access, so a missing link gives null or blank parts. Drivers are
 * measured from depot to depot and other staff from site start to site end, and both subtract the
 * pause when it is known.
 */
namespace Vellevex.ERP.Model.DTO;

public class QuotationReportToList : ObjectWithId {
	//Linked to

	public QuotationToList Quotation { get; set; }

	public StaffToList Staff { get; set; }
	//Date et Heures

	public DateTime ReportDate { get; set; }
	public TimeSpan? DepotDepart { get; set; }
	public TimeSpan? ChantierDebut { get; set; }
	public TimeSpan? ChantierPause { get; set; }
	public TimeSpan? ChantierReprise { get; set; }
	public TimeSpan? ChantierFin { get; set; }
	public TimeSpan? DepotRetour { get; set; }

	//Repas

	public bool RepasClient { get; set; }
	public bool RepasPanier { get; set; }

	/// <summary>
	/// The client meal takes precedence over the basket meal when both flags are set.
	/// </summary>
	public string RepasDisplay {
		get {
			if (RepasClient) return "Client";
			else if (RepasPanier) return "Panier";
			else return string.Empty;
		}
	}
	public bool IsChauffeur { get; set; }
	public string ChauffeurDisplay => IsChauffeur ? "Oui" : "Non";

	//Commentaire
	public string Comment { get; set; }
	public bool HasComment => !string.IsNullOrWhiteSpace(Comment);

	public string StaffFullName => Staff?.FullName;
	public string QuotationNumber => Quotation?.QuotationNumber;
	public string QuotationDeliverySummary => Quotation?.Delivery_City_Display;
	public string QuotationSummary => $"{Quotation?.QuotationNumber} - {Quotation?.ManifestationType?.Intitule} à {Quotation?.Delivery_City_Display}";
	public string StaffProfileName => Staff?.StaffProfileName;

	/// <summary>
	/// Min and Max over nullable TimeSpans skip null entries, so a missing value falls back to the
	/// other one. For example, departure 07:00, site start 08:00, site end 17:00, return 18:00 and
	/// a pause from 12:00 to 13:00 give 11h − 1h = 10h.
	/// </summary>
	public TimeSpan DurationConducteur {
		get {
			var minValue = (new List<TimeSpan?>() { DepotDepart, ChantierDebut }).Min();
			var maxValue = (new List<TimeSpan?>() { ChantierFin, DepotRetour }).Max();
			return GetDurationWithoutPause(minValue, maxValue);
		}
	}
	public TimeSpan DurationChantier {
		get {
			var minValue = ChantierDebut;
			var maxValue = ChantierFin;
			return GetDurationWithoutPause(minValue, maxValue);
		}
	}
	/// <summary>
	/// This returns zero when either bound is null. The pause is subtracted only when both the
	/// pause and the resume times are set.
	/// </summary>
	private TimeSpan GetDurationWithoutPause(TimeSpan? minValue, TimeSpan? maxValue) {
		if (minValue is not null && maxValue is not null) {
			var delay = maxValue.Value - minValue.Value;
			if (ChantierPause is not null && ChantierReprise is not null) {
				var pause = ChantierReprise.Value - ChantierPause.Value;
				delay -= pause;
			}
			return delay;
		}
		return TimeSpan.Zero;
	}
	public TimeSpan DurationTotal => IsChauffeur ? DurationConducteur : DurationChantier;
}
