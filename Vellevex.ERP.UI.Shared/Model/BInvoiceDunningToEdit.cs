using System;
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.UI.Shared.Model;

/// <summary>
/// Represents an invoice dunning record with an editable state.
/// </summary>
/// <remarks>This class extends BObjectWithId, supporting observable
/// properties and change notification for use in data-bound scenarios. It is intended for scenarios where invoice
/// dunning information needs to be edited and tracked for changes. All properties except Id are typically editable and
/// raise PropertyChanged events when modified.</remarks>
public partial class BInvoiceDunningToEdit : BObjectWithId
{
    /// <summary>
    /// The generated InvoiceDunningSettings property notifies only when the reference is replaced;
    /// edits inside the assigned object raise no change here.
    /// </summary>
    [ObservableProperty]
    private InvoiceDunningSettingsToList invoiceDunningSettings;

    [ObservableProperty]
    private int? invoiceId;

    [ObservableProperty]
    private string? text1;

    [ObservableProperty]
    private string? text2;

    [ObservableProperty]
    private int? appFileId;

    [ObservableProperty] 
    private DateTime? sendingDate;
}
