using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Vellevex.ERP.UI.Desktop.Shared.Messages;

// Demandes de rafraîchissement envoyées par ViewModelBase.Messenger_SendMessage après un enregistrement ;
// les listes abonnées (Messenger_RegisterMessages) relancent leur recherche. La valeur n'est pas lue.

/// <summary>
/// Demande de rafraîchissement des devis
/// </summary>
public class RequestRefreshQuotations : ValueChangedMessage<short>
{
    /// <summary>
    /// Recipients are selected by message type, so each refresh kind needs its own class. The value
    /// passed here is always 0.
    /// </summary>
    public RequestRefreshQuotations() : base(0) { }
}

/// <summary>
/// Demande de rafraîchissement des factures
/// </summary>
public class RequestRefreshInvoices : ValueChangedMessage<short>
{
    public RequestRefreshInvoices() : base(0) { }
}

/// <summary>
/// Demande de rafraîchissement des rapports d'activité
/// </summary>
public class RequestRefreshQuotationReports : ValueChangedMessage<short>
{
    public RequestRefreshQuotationReports() : base(0) { }
}

/// <summary>
/// Demande de rafraîchissement des règlements
/// </summary>
public class RequestRefreshRegulations : ValueChangedMessage<short>
{
    public RequestRefreshRegulations() : base(0) { }
}

/// <summary>
/// Demande de rafraîchissement des mouvements de stock
/// </summary>
public class RequestRefreshMovements : ValueChangedMessage<short>
{
    public RequestRefreshMovements() : base(0) { }
}
