/*
 * Editable contact in which each field is an observable property generated by the MVVM Toolkit, so
 * the UI follows changes. The constructor makes a new contact active, and its customer id may be
 * null.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Vellevex.ERP.UI.Shared.Model;

public partial class BContactToEdit : BObjectWithId
{
    [ObservableProperty]
    private int? customerId;
    [ObservableProperty]
    private bool isActive;
    [ObservableProperty]
    private string name;
    [ObservableProperty]
    private string function;
    [ObservableProperty]
    private string phone;
    [ObservableProperty]
    private string mobile;
    [ObservableProperty]
    private string email;

    public BContactToEdit()
    {
        IsActive = true;
    }
}
