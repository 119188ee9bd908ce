/*
 * Groups BBudgetToEdit lines, each with its own year and month, for editing together.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Vellevex.ERP.UI.Shared.Model;

public class BBudgetYearToEdit : ObservableObject
{
    public List<BBudgetToEdit> Budgets { get; set; }
}
