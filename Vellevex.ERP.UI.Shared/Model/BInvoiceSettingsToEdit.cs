/*
 * Holds editable, change-notifying connection settings for an external API: an OAuth token URI,
 * client id, client secret and scopes, a technical account login and password, and the API base
 * address, with Id always returning 1.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Vellevex.ERP.UI.Shared.Model;

public partial class BInvoiceSettingsToEdit : BObjectWithId
{
    public override int? Id => 1; // forced for "unique settings"

    [ObservableProperty]
    private string? cPRO_OAuth_TokenUri;

    [ObservableProperty]
    private string? cPRO_OAuth_ClientId;

    [ObservableProperty]
    private string? cPRO_OAuth_ClientSecret;

    [ObservableProperty]
    private string? cPRO_OAuth_Scopes;

    [ObservableProperty]
    private string? cPRO_API_TechAccountLogin;

    [ObservableProperty]
    private string? cPRO_API_TechAccountPwd;

    [ObservableProperty]
    private string? cPRO_API_BaseAddress;
}
