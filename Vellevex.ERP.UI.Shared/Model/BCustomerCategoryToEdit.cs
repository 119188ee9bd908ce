/*
 * Editable customer category: a title, the nullable Ech_DaysCount and Ech_EndOfMonth values, and
 * an active flag that a new instance sets to true.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Vellevex.ERP.UI.Shared.Model;

public partial class BCustomerCategoryToEdit : BObjectWithId
{
    [ObservableProperty]
    private string intitule;
    [ObservableProperty]
    private int? ech_DaysCount;
    [ObservableProperty]
    private bool? ech_EndOfMonth;
    [ObservableProperty]
    private bool isActive;

    public BCustomerCategoryToEdit()
    {
        IsActive = true;
    }
}
