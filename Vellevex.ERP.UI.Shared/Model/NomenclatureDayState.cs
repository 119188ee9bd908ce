namespace Vellevex.ERP.UI.Shared.Model
{
    /// <summary>
    /// Status d'une journée dans le calendrier
    /// </summary>
    public enum NomenclatureDayState
    {
        /// <summary>
        /// Aucun devis
        /// </summary>
        noPlanification,

        /// <summary>
        /// Devis accepte non planifie
        /// </summary>
        unplanifiedAcceptedQuotations,

        /// <summary>
        /// Devis envoye non planifie
        /// </summary>
        unplanifiedSentQuotations,

        /// <summary>
        /// Devis en composition non planifie
        /// </summary>
        unplanifiedCompositionQuotations,

        /// <summary>
        /// Devis a acceptes valides
        /// </summary>
        fullyPlanified
    }
}
