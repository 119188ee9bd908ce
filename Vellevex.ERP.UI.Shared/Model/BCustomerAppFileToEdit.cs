/*
 * Adds a customer id and an order to the editable app file, both nullable.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Vellevex.ERP.UI.Shared.Model;

public partial class BCustomerAppFileToEdit : BAppFileToEdit
{
    [ObservableProperty]
    private int? customerId;

    [ObservableProperty]
    private int? order;
}
