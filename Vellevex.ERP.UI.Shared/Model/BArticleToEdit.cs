/*
 * Editable article whose setters raise PropertyChanged through SetProperty, feeding the change
 * tracking in BObjectWithId; of its strings only Name is non-nullable.
 */
namespace Vellevex.ERP.UI.Shared.Model;

public class BArticleToEdit : BObjectWithId
{
    private bool _isActive;
    public bool IsActive { get => _isActive; set => SetProperty(ref _isActive, value); }

    private string? _code;
    public string? Code { get => _code; set => SetProperty(ref _code, value); }

    private string _name;
    public string Name { get => _name; set => SetProperty(ref _name, value); }

    private string? _designation;
    public string? Designation { get => _designation; set => SetProperty(ref _designation, value); }

    private decimal? _storeAlertQuantity;
    public decimal? StoreAlertQuantity { get => _storeAlertQuantity; set => SetProperty(ref _storeAlertQuantity, value); }

    private int? _articleCategoryId;
    public int? ArticleCategoryId { get => _articleCategoryId; set => SetProperty(ref _articleCategoryId, value); }

    /// <summary>
    /// Null means no price has been entered, which is distinct from a price of zero.
    /// </summary>
    private decimal? _unitPrice;
    public decimal? UnitPrice { get => _unitPrice; set => SetProperty(ref _unitPrice, value); }

    private string? _unity;
    public string? Unity { get => _unity; set => SetProperty(ref _unity, value); }

    private string? _accountingCode;
    public string? AccountingCode { get => _accountingCode; set => SetProperty(ref _accountingCode, value); }

    /// <summary>
    /// IsActive starts true, and because that assignment raises PropertyChanged, a freshly built
    /// article already reports HasChanges until ResetChanges runs.
    /// </summary>
    public BArticleToEdit()
    {
        IsActive = true;
    }
}
