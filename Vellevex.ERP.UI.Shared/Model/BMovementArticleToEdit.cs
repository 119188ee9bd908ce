/*
 * One article line of a stock movement, holding copies of the article's identity and unit type
 * plus, optionally, the kit it came through. Every property uses the toolkit ObservableObject's
 * SetProperty, which raises PropertyChanging and PropertyChanged only when the new value differs.
 * The data constructor fills the article and kit fields from list DTOs. Id, MovementId, Quantity
 * and MaxQuantity are left for the caller to set.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.UI.Shared.Model;

public class BMovementArticleToEdit : ObservableObject
{
    private int? _id;
    public int? Id
    {
        get { return _id; }
        set { SetProperty(ref _id, value); }
    }

    private int? _movementId;
    public int? MovementId
    {
        get { return _movementId; }
        set { SetProperty(ref _movementId, value); }
    }

    /// <summary>
    /// Quantity and MaxQuantity are independent nullable values. Nothing in this class keeps
    /// Quantity within MaxQuantity or non-negative.
    /// </summary>
    private decimal? _quantity;
    public decimal? Quantity
    {
        get { return _quantity; }
        set { SetProperty(ref _quantity, value); }
    }

    private decimal? _maxQuantity;
    public decimal? MaxQuantity
    {
        get { return _maxQuantity; }
        set { SetProperty(ref _maxQuantity, value); }
    }

    private int? _articleId;
    public int? ArticleId
    {
        get { return _articleId; }
        set { SetProperty(ref _articleId, value); }
    }

    private bool _articleIsActive;
    public bool ArticleIsActive
    {
        get { return _articleIsActive; }
        set { SetProperty(ref _articleIsActive, value); }
    }

    private string _articleCode;
    public string ArticleCode
    {
        get { return _articleCode; }
        set { SetProperty(ref _articleCode, value); }
    }

    private string _articleName;
    public string ArticleName
    {
        get { return _articleName; }
        set { SetProperty(ref _articleName, value); }
    }

    private UnitType? _articleUnitType;
    public UnitType? ArticleUnitType
    {
        get { return _articleUnitType; }
        set { SetProperty(ref _articleUnitType, value); }
    }

    /// <summary>
    /// The kit fields are a flat copy taken at construction. They stay null, or false for
    /// KitIsActive, when the article was not added through a kit.
    /// </summary>
    private int? _kitId;
    public int? KitId
    {
        get { return _kitId; }
        set { SetProperty(ref _kitId, value); }
    }

    private string _kitName;
    public string KitName
    {
        get { return _kitName; }
        set { SetProperty(ref _kitName, value); }
    }

    private string _kitDesignation;
    public string KitDesignation
    {
        get { return _kitDesignation; }
        set { SetProperty(ref _kitDesignation, value); }
    }

    private string? _kitColor;
    public string? KitColor
    {
        get { return _kitColor; }
        set { SetProperty(ref _kitColor, value); }
    }

    private bool _kitIsActive;
    public bool KitIsActive
    {
        get { return _kitIsActive; }
        set { SetProperty(ref _kitIsActive, value); }
    }

    /// <summary>
    /// Leaves every field at its default, so all nullable values are null and both active flags are
    /// false.
    /// </summary>
    public BMovementArticleToEdit()
    {

    }

    /// <summary>
    /// Copies values rather than keeping references to the DTOs, so later changes to article or kit
    /// do not reach this line.
    /// </summary>
    public BMovementArticleToEdit(Vellevex.ERP.Model.DTO.ArticleToListBase article, KitToList? kit = null)
    {
        this.ArticleId = article.Id;
        this.ArticleName = article.Name;
        this.ArticleCode = article.Code;
        this.ArticleUnitType = article.UnitType;
        this.ArticleIsActive = article.IsActive;

        // Without a kit, the kit properties are never assigned and keep their defaults.
        if (kit != null)
        {
            this.KitId = kit.Id;
            this.KitName = kit.Name;
            this.KitDesignation = kit.Designation;
            this.KitColor = kit.Color;
            this.KitIsActive = kit.IsActive;
        }
    }
}
