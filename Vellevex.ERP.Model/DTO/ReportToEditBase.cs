/*
 * Shared fields of a work report: the quotation, the report day, six optional times from
 * DepotDepart to DepotRetour, two meal flags and a comment. ValidateDateTimes walks the times as a
 * chain of five consecutive pairs and collects one message for each pair that fails.
 */
namespace Vellevex.ERP.Model.DTO;

public abstract class ReportToEditBase : ObjectWithId
{
    public QuotationToList? Quotation { get; set; }
    public DateTime ReportDate { get; set; }
    public DateTime? DepotDepart { get; set; }
    public DateTime? ChantierDebut { get; set; }
    public DateTime? ChantierPause { get; set; }
    public DateTime? ChantierReprise { get; set; }
    public DateTime? ChantierFin { get; set; }
    public DateTime? DepotRetour { get; set; }
    public bool RepasClient { get; set; }
    public bool RepasPanier { get; set; }
    public string? Comment { get; set; }

    public List<string> ValidateDateTimes()
    {
        List<string> errors = [];
        // The pairs overlap, so each inner time takes part in two checks. With ChantierDebut set,
        // ChantierPause missing and ChantierReprise set, the Debut/Pause pair and the
        // Pause/Reprise pair each report the missing pause, giving two messages. A report with no
        // times returns an empty list.
        List<Tuple<DateTime?, DateTime?, string, string>> couples =
        [
            new(DepotDepart, ChantierDebut, "du départ du dépôt", "du début du chantier"),
            new(ChantierDebut, ChantierPause, "du début du chantier", "de la pause"),
            new(ChantierPause, ChantierReprise, "d la pause", "de la reprise du chantier"),
            new(ChantierReprise, ChantierFin, "de la reprise du chantier", "de la fin du chantier"),
            new(ChantierFin, DepotRetour, "de la fin du chantier", "du retour au dépot"),
        ];
        couples.ForEach(c =>
        {
            var error = ValidateCoupleDates(c.Item1, c.Item2, c.Item3, c.Item4);
            if (!string.IsNullOrWhiteSpace(error))
            {
                errors.Add(error);
            }
        });
        return errors;
    }

    /// <summary>
    /// Returns null when both times are missing and a message when exactly one is missing or when
    /// the begin time is strictly later than the end time. Otherwise it returns an empty string, so
    /// equal times pass. The caller drops both null and empty results.
    /// </summary>
    private string? ValidateCoupleDates(DateTime? dateBegin,
        DateTime? dateEnd,
        string whatIsTimeBegin,
        string whatIsTimeEnd)
    {
        var errors = string.Empty;
        if (!dateBegin.HasValue && !dateEnd.HasValue)
        {
            return null;
        }

        if (dateBegin.HasValue && !dateEnd.HasValue)
        {
            errors += $"L'heure {whatIsTimeEnd} doit être saisie !";
        }
        else if (!dateBegin.HasValue && dateEnd.HasValue)
        {
            errors += $"L'heure {whatIsTimeBegin} doit être saisie !";
        }
        else if (dateBegin.HasValue && dateEnd.HasValue && dateBegin.Value > dateEnd.Value)
        {
            errors += $"L'heure {whatIsTimeEnd} doit être postérieure à l'heure du {whatIsTimeBegin} !";
        }

        return errors;
    }
}
