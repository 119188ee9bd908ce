/*
 * Editable customer whose scalar fields are observable properties generated by the MVVM Toolkit.
 * Payment mode, category, VAT rate and ribId are held only as nullable ids. Addresses and contacts
 * are observable collections that start empty, so they are not null unless replaced through their
 * setters. A new customer starts active.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.UI.Shared.Model;

public partial class BCustomerToEdit : BObjectWithId
{
    [ObservableProperty]
    private bool isActive;
    [ObservableProperty]
    private string legalStatus;
    [ObservableProperty]
    private string name;
    [ObservableProperty]
    private string customerCode;
    [ObservableProperty]
    private int? paymentModeId;
    [ObservableProperty]
    private int? customerCategoryId;
    [ObservableProperty]
    private int? vATRateId;
    [ObservableProperty]
    private string siret;
    [ObservableProperty]
    private int? ribId;
    [ObservableProperty]
    private string phone;
    [ObservableProperty]
    private string email;

    public ObservableCollection<AddressToList> Addresses { get; set; } = new();
    public ObservableCollection<ContactToList> Contacts { get; set; } = new();

    public BCustomerToEdit()
    {
        IsActive = true;
    }
}
