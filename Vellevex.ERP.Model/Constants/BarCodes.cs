/*
 * Builds the text payloads that go into barcodes. One overload maps a movement type to a fixed
 * three-character code. The other joins a type prefix, a twelve-digit zero-padded id, a name and a
 * description, separated by semicolons. The two overloads share only the private constants and do
 * not call each other.
 */
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.Constants
{
	public static class BarCodes
    {
        private const string ARTICLES = "00A";
        private const string KITS = "00K";

        private const string MOUVEMENT_ENTREE_INITIAL = "0M1";
        private const string MOUVEMENT_ENTREE = "0M2";
        private const string MOUVEMENT_SORTIE = "0M3";
        private const string MOUVEMENT_SORTIE_DEFINITIVE = "0M4";

        private const char SEPARATOR = ';';

        private const string EMPTY = "NULL";

        public static string GetBarCodeData(MovementType? typeMovement)
        {
            // Returned unchanged when typeMovement is null or holds a value the switch does not
            // list.
            string result = "XXX";

            if (typeMovement != null)
            {
                switch (typeMovement.Value)
                {
                    case MovementType.InitialInput:
                        result = BarCodes.MOUVEMENT_ENTREE_INITIAL;
                        break;
                    case MovementType.Input:
                        result = BarCodes.MOUVEMENT_ENTREE;
                        break;
                    case MovementType.Output:
                        result = BarCodes.MOUVEMENT_SORTIE;
                        break;
					case MovementType.DefinitiveOutput:
						result = BarCodes.MOUVEMENT_SORTIE_DEFINITIVE;
						break;
				}
			}

            return result;
        }

        public static string GetBarCodeData(int? articleId, int? kitId, string name, string description)
        { 
            string result = "";

            // An article id takes precedence over a kit id when both are set. When neither is set,
            // no prefix or id segment is written.
            if (articleId != null)
            {
                // Example: articleId 42 gives "00A;000000000042;", followed by the name and
                // description.
                result += BarCodes.ARTICLES + BarCodes.SEPARATOR + articleId.Value.ToString("D12") + BarCodes.SEPARATOR;
            }
            else if (kitId != null)
            {
                result += BarCodes.KITS + BarCodes.SEPARATOR + kitId.Value.ToString("D12") + BarCodes.SEPARATOR;
            }

            // A null name or description becomes the literal "NULL", so both trailing fields are
            // always present, e.g. "NULL;NULL" when no id and no text are given.
            result += (name ?? BarCodes.EMPTY) + BarCodes.SEPARATOR + (description ?? BarCodes.EMPTY);

            return result;
        }
	}
}
