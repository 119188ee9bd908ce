using CommunityToolkit.Mvvm.ComponentModel;

namespace Vellevex.ERP.UI.Shared.Model;

public partial class BNomenclatureAppFileToEdit : BAppFileToEdit
{
    /// <summary>
    /// The generator builds public NomenclatureId and Order properties, so the class must stay
    /// partial.
    /// </summary>
    [ObservableProperty]
    private int? nomenclatureId;

    [ObservableProperty]
    private int? order;
}
