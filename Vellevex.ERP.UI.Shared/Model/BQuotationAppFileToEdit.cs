/*
 * Observable link between a quotation and an app file, both ids nullable, with an IsMerged flag.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Vellevex.ERP.UI.Shared.Model;

public partial class BQuotationAppFileToEdit : ObservableObject
{
    [ObservableProperty]
    private int? quotationId;

    [ObservableProperty]
    private int? appFileId;

    [ObservableProperty]
    private bool isMerged;
}
