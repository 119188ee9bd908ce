namespace Vellevex.ERP.UI.Shared.Model
{
    /// <summary>
    /// Status d'un kit dans le calendrier ainsi que le status du kit dans le modal du changement de status ou du
    /// status du calendrier
    /// </summary>
    public enum KitPlanificationConflict
    {
        /// <summary>
        /// Pas de conflit
        /// </summary>
        noConflict,

        /// <summary>
        /// Conflit entre un devis accepte et un kit non disponible
        /// </summary>
        ConflictAcceptedNoKitAvailable,

        /// <summary>
        /// Conflit entre un devis envoye et un kit non disponible
        /// </summary>
        ConflictSentNoKitAvailable,

        /// <summary>
        /// Conflit entre un devis en composition et un kit non disponible
        /// </summary>
        ConflictCompositionNoKitAvailable,

        /// <summary>
        /// Conflit entre un devis accepte
        /// </summary>
        ConflictAccepted,

        /// <summary>
        /// Conflit entre devis envoyes
        /// </summary>
        ConflictSent,

        /// <summary>
        /// Conflit entre devis composes
        /// </summary>
        ConflictComposition
    }
}
