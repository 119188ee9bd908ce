/*
 * Edit model for one staff member's daily report on a quotation, adding Staff and IsChauffeur to
 * the shared report fields. It can be created empty or copied from a list item. When copied, each
 * time of day is moved onto the report's own calendar day, so the base class's ordering checks
 * compare full DateTime values that all fall on that day.
 */
namespace Vellevex.ERP.Model.DTO;

public class QuotationReportToEdit : ReportToEditBase
{
    public StaffToList? Staff { get; set; }

    public bool IsChauffeur { get; set; }

    public QuotationReportToEdit()
    {
    }

    /// <summary>
    /// Copies a list item field by field. Id, ReportDate, Quotation, Staff, the meal flags,
    /// IsChauffeur and Comment are taken as they are, while each of the six times is rebuilt as a
    /// DateTime.
    /// </summary>
    public QuotationReportToEdit(QuotationReportToList toList)
    {
        Id = toList.Id;
        ReportDate = toList.ReportDate;
        Quotation = toList.Quotation;
        Staff = toList.Staff;
        // Each time keeps only the hours, minutes and seconds of the list value and takes its
        // year, month and day from ReportDate, so any smaller fraction is dropped and a missing
        // value stays null. Example: ReportDate on day D with DepotDepart 07:30:00 gives D at
        // 07:30:00. Because all six land on the same day, a DepotRetour of 00:30 comes out earlier
        // than a ChantierFin of 22:00, and ValidateDateTimes then reports that pair.
        DepotDepart = toList.DepotDepart.HasValue
            ? new DateTime(
                toList.ReportDate.Year,
                toList.ReportDate.Month,
                toList.ReportDate.Day,
                toList.DepotDepart.Value.Hours,
                toList.DepotDepart.Value.Minutes,
                toList.DepotDepart.Value.Seconds)
            : null;
        ChantierDebut = toList.ChantierDebut.HasValue
            ? new DateTime(
                toList.ReportDate.Year,
                toList.ReportDate.Month,
                toList.ReportDate.Day,
                toList.ChantierDebut.Value.Hours,
                toList.ChantierDebut.Value.Minutes,
                toList.ChantierDebut.Value.Seconds)
            : null;
        ChantierPause = toList.ChantierPause.HasValue
            ? new DateTime(
                toList.ReportDate.Year,
                toList.ReportDate.Month,
                toList.ReportDate.Day,
                toList.ChantierPause.Value.Hours,
                toList.ChantierPause.Value.Minutes,
                toList.ChantierPause.Value.Seconds)
            : null;
        ChantierReprise = toList.ChantierReprise.HasValue
            ? new DateTime(
                toList.ReportDate.Year,
                toList.ReportDate.Month,
                toList.ReportDate.Day,
                toList.ChantierReprise.Value.Hours,
                toList.ChantierReprise.Value.Minutes,
                toList.ChantierReprise.Value.Seconds)
            : null;
        ChantierFin = toList.ChantierFin.HasValue
            ? new DateTime(
                toList.ReportDate.Year,
                toList.ReportDate.Month,
                toList.ReportDate.Day,
                toList.ChantierFin.Value.Hours,
                toList.ChantierFin.Value.Minutes,
                toList.ChantierFin.Value.Seconds)
            : null;
        DepotRetour = toList.DepotRetour.HasValue
            ? new DateTime(
                toList.ReportDate.Year,
                toList.ReportDate.Month,
                toList.ReportDate.Day,
                toList.DepotRetour.Value.Hours,
                toList.DepotRetour.Value.Minutes,
                toList.DepotRetour.Value.Seconds)
            : null;

        RepasClient = toList.RepasClient;
        RepasPanier = toList.RepasPanier;
        IsChauffeur = toList.IsChauffeur;
        Comment = toList.Comment;
    }
}
