/*
 * Editable customer address whose setters go through SetProperty, so each real change raises
 * PropertyChanged and, through BObjectWithId, marks the object as changed.
 */
namespace Vellevex.ERP.UI.Shared.Model;

public class BAddressToEdit : BObjectWithId
{
    private int? _customerId;
    public int? CustomerId
    { 
        get => _customerId;
        set => SetProperty(ref _customerId, value);
    }

    private bool _isActive;
    /// <summary>
    /// SetProperty raises PropertyChanged only when the new value differs from the stored one, so
    /// assigning the same value again leaves HasChanges untouched.
    /// </summary>
    public bool IsActive { get => _isActive; set => SetProperty(ref _isActive, value); }

    private bool _isCustomerDefault;
    public bool IsCustomerDefault { get => _isCustomerDefault; set => SetProperty(ref _isCustomerDefault, value); }

    private bool _isCustomerBilling;
    public bool IsCustomerBilling { get => _isCustomerBilling; set => SetProperty(ref _isCustomerBilling, value); }

    private bool _isCustomerDelivery;
    public bool IsCustomerDelivery { get => _isCustomerDelivery; set => SetProperty(ref _isCustomerDelivery, value); }

    private string _name;
    public string Name { get => _name; set => SetProperty(ref _name, value); }

    private string _address;
    public string Address { get => _address; set => SetProperty(ref _address, value); }

    private string _additionalAddress;
    public string AdditionalAddress { get => _additionalAddress; set => SetProperty(ref _additionalAddress, value); }

    private string _zipCode;
    public string ZipCode { get => _zipCode; set => SetProperty(ref _zipCode, value); }

    private string _city;
    public string City { get => _city; set => SetProperty(ref _city, value); }

    private string _country;
    public string Country { get => _country; set => SetProperty(ref _country, value); }

    /// <summary>
    /// IsActive changes here from false to true, so PropertyChanged fires and a new instance
    /// already reports HasChanges until ResetChanges is called.
    /// </summary>
    public BAddressToEdit()
    {
        IsActive = true;
    }
}
