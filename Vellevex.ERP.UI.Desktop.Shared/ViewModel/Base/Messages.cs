/*
 * Builds the confirmation text shown before a delete, from French format strings.
 * GetMessageForDelete uses the plain wording when no confirmation text is given. Otherwise it uses
 * the wording that asks the user to type that text. GetConfirmTextInfoForDelete formats the
 * matching hint for the input box.
 */
namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base
{
    public static class Messages
    {
        public const string DELETE_TITLE = "Suppression";

        public const string DELETE_MESSAGE = "Attention ! Vous êtes sur le point de supprimer {0} ! Souhaitez-vous vraiment procéder à la suppression ?";
        public const string DELETE_MESSAGE_WITHCONFIRM = "Attention ! Vous êtes sur le point de supprimer {0} ! Merci de saisir le texte '{1}' dans la zone ci-dessous afin de confirmer la suppression :";

        public const string DELETE_CONFIRMTEXTINFO = "Saisir le texte '{0}'";

        /// <summary>
        /// A null, empty or whitespace-only confirmText falls back to the plain message, so only a
        /// non-blank text switches to the typed-confirmation wording.
        /// </summary>
        public static string GetMessageForDelete(string whatIsDeleted, string confirmText = null) => string.IsNullOrWhiteSpace(confirmText)
            ? string.Format(DELETE_MESSAGE, whatIsDeleted)
            : GetMessageForDeleteWithConfirm(whatIsDeleted, confirmText);

        public static string GetMessageForDeleteWithConfirm(string whatIsDeleted, string confirmText) => string.Format(DELETE_MESSAGE_WITHCONFIRM, whatIsDeleted, confirmText);

        internal static string GetConfirmTextInfoForDelete(string mConfirmText) => string.Format(DELETE_CONFIRMTEXTINFO, mConfirmText);
    }
}
