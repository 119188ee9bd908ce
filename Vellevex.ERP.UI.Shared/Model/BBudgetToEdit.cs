using CommunityToolkit.Mvvm.ComponentModel;

namespace Vellevex.ERP.UI.Shared.Model;

public partial class BBudgetToEdit : BObjectWithId
{
    [ObservableProperty]
    private int year;
    [ObservableProperty]
    private int month;
    /// <summary>
    /// Null means no budget entered for the month, which is not the same as zero.
    /// </summary>
    [ObservableProperty]
    private decimal? amount;

    /// <summary>
    /// Montant des devis signés du mois (affichage seulement)
    /// </summary>
    [ObservableProperty]
    private decimal? quotationsSignedAmount;
}
