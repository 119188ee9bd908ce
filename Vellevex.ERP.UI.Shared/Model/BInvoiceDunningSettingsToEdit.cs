/*
 * Editable, change-notifying settings for one dunning level: its level number, title, delay in
 * days and two texts, each generated by ObservableProperty.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Vellevex.ERP.UI.Shared.Model;

public partial class BInvoiceDunningSettingsToEdit : BObjectWithId
{
    [ObservableProperty]
    private int dunningLevel;

    [ObservableProperty]
    private string? title;

    [ObservableProperty]
    private int delayInDays;

    [ObservableProperty]
    private string? text1;

    [ObservableProperty]
    private string? text2;
}
