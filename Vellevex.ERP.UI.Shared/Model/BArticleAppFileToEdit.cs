/*
 * Adds the owning article id and a position to the editable file record.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Vellevex.ERP.UI.Shared.Model;

public partial class BArticleAppFileToEdit : BAppFileToEdit
{
    [ObservableProperty]
    private int? articleId;

    [ObservableProperty]
    private int? order;
}
