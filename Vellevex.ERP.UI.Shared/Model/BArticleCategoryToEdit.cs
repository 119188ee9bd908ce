/*
 * Editable article category; setting IsActive to true in the constructor raises PropertyChanged,
 * so a new instance starts with HasChanges set.
 */
namespace Vellevex.ERP.UI.Shared.Model;

public class BArticleCategoryToEdit : BObjectWithId
{
    private string _intitule;
    public string Intitule { get => _intitule; set => SetProperty(ref _intitule, value); }

    private bool _isActive;
    public bool IsActive { get => _isActive; set => SetProperty(ref _isActive, value); }

    public BArticleCategoryToEdit()
    {
        IsActive = true;
    }
}
