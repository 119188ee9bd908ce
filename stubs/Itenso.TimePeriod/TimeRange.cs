// Tient lieu du paquet Itenso.TimePeriod (TimePeriodLibrary.NET), non servi ici :
// seulement ce que BPlanArticle_Kit appelle (new TimeRange(début, fin, lectureSeule), OverlapsWith).

namespace Itenso.TimePeriod;

public class TimeRange
{
    public DateTime Start { get; }
    public DateTime End { get; }
    public bool IsReadOnly { get; }

    public TimeRange(DateTime start, DateTime end, bool isReadOnly)
    {
        // début et fin inversés : on les remet dans l'ordre
        Start = start <= end ? start : end;
        End = start <= end ? end : start;
        IsReadOnly = isReadOnly;
    }

    /// <summary>
    /// Vrai si les deux périodes ont un temps en commun : deux périodes qui ne font que se toucher
    /// (la fin de l'une est le début de l'autre) ne se chevauchent pas, deux périodes identiques si.
    /// </summary>
    public bool OverlapsWith(TimeRange other)
    {
        if (other.End < Start || other.Start > End)
        {
            return false;
        }
        if (other.Start == Start && other.End == End)
        {
            return true;
        }
        return other.End != Start && other.Start != End;
    }
}
