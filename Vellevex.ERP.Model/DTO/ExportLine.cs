/*
 * One accounting journal line for export, which ToString renders as eight semicolon-separated
 * fields: piece date, piece number, account code, label, two empty columns, then the amount in the
 * debit or credit column chosen by Sens. The constructor fills every property except CodeJournal,
 * which defaults to "VE". CodeJournal, Nom and DateEcheance are not written to the output.
 */
using System.Globalization;
using static Vellevex.ERP.Model.DTO.ExportLine;

namespace Vellevex.ERP.Model.DTO
{
    public class ExportLine
    {
        private const string separator = ";";

        public DateTime? DatePiece { get; set; }
        public string CodeCompta { get; set; }
        public string CodeJournal { get; set; } = "VE";
        public string Libelle { get; set; }
        public string Nom { get; set; }
        public string NumPiece { get; set; }
        public decimal? Montant { get; set; }
        public ExportLineSens Sens { get; set; }
        public DateTime? DateEcheance { get; set; }

        public ExportLine(DateTime? datePiece, string codeCompta, string nom, string numPiece, decimal? montant, ExportLineSens sens, DateTime? dateEcheance, string description)
        {
            DatePiece = datePiece;
            CodeCompta = codeCompta;
            Nom = nom;
            NumPiece = numPiece;
            Montant = montant;
            Sens = sens;
            DateEcheance = dateEcheance;
            Libelle = description;
        }

        public override string ToString()
        {
            return ToString(null);
        }

        public string ToString(int? indexLigne)
        {
            // Amounts are formatted with fr-FR rules, giving two decimals with a comma decimal
            // mark, so 12.5 becomes "12,50".
            var frCulture = CultureInfo.GetCultureInfo("fr-FR");

            string[] strings = new string[8];

            // Day/month/year order; in a custom format the "/" takes the current culture's date
            // separator, and a null date leaves the field empty.
            strings[0] = DatePiece?.ToString("dd/MM/yyyy") ?? "";
            strings[1] = NumPiece ?? "";
            strings[2] = CodeCompta ?? "";
            strings[3] = Libelle ?? string.Empty;
            strings[4] = string.Empty;
            strings[5] = string.Empty;

            // At most one of the two amount columns is filled, chosen by Sens; a null Montant
            // leaves both empty.
            strings[6] = Sens == ExportLineSens.Debit ? (Montant?.ToString("N2", frCulture) ?? string.Empty) : string.Empty;
            strings[7] = Sens == ExportLineSens.Credit ? (Montant?.ToString("N2", frCulture) ?? string.Empty) : string.Empty;

            // Empty fields still produce their separators, so every line has the same column
            // count.
            return string.Join(separator, strings);
        }

        public enum ExportLineSens
        {
            Debit,
            Credit
        }
    }
}
