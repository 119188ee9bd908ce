using CommunityToolkit.Mvvm.DependencyInjection;
using Vellevex.ERP.UI.Shared;
using Vellevex.ERP.UI.Shared.Services;
using Xunit;

namespace Vellevex.ERP.Tests.Client;

[Collection("Client")]
public class SecurityTests(StandInClient client)
{
    [Fact]
    public async Task A_wrong_password_is_refused_and_leaves_the_account_logged_out_then_login_and_logout_work()
    {
        // Logging out first makes the test start without a session, whatever an earlier test left
        // in the shared AccountStore.
        await client.ServiceManager.LogoutAsync();
        Assert.False(client.AccountStore.IsAuthenticated);

        await Assert.ThrowsAsync<SimpleHttpResponseException>(() => client.ServiceManager.AuthenticateAsync(null, "admin", "faux"));
        Assert.False(client.AccountStore.IsAuthenticated);
        // Without a session a protected call is refused too, which shows the failed login left no
        // usable token behind.
        await Assert.ThrowsAsync<SimpleHttpResponseException>(() => client.ServiceManager.CustomerSearchAsync());

        // Signing back in restores the session that the other tests in the collection rely on.
        await client.SignInAsync();
        Assert.Equal("A.Vellevex", client.AccountStore.UserDisplay);
        Assert.NotNull(await client.ServiceManager.CustomerSearchAsync());
    }

    [Fact]
    public async Task An_expired_token_is_renewed_once_and_the_call_retried()
    {
        var refreshToken = client.AccountStore.RefreshToken;
        // The stored token is swapped for a value that should be rejected, and the valid refresh
        // token is kept, so the next call has to renew the token and retry.
        client.AccountStore.TokenRenewed("jeton-perime", refreshToken);

        Assert.NotNull(await client.ServiceManager.CustomerSearchAsync());
        Assert.NotEqual("jeton-perime", client.AccountStore.Token);
        // Renewal replaces the refresh token as well as the access token.
        Assert.NotEqual(refreshToken, client.AccountStore.RefreshToken);
    }

    [Fact]
    public async Task The_update_check_compares_the_version_with_the_latest_one()
    {
        Assert.True((await client.ServiceManager.CheckForUpdateAsync("Vellevex.ERP")).IsUpToDate);

        // The data service is called directly so that an explicit older version can be passed; the
        // ServiceManager call above checks the running version.
        var older = await Ioc.Default.GetRequiredService<IDataService>().CheckForUpdateAsync("Vellevex.ERP", "0.9.0.0");
        Assert.False(older.IsUpToDate);
        Assert.Equal("1.0.0.0", older.NewAppVersion);
        Assert.EndsWith("/webapi/update/Vellevex.ERP.Setup.exe", older.NewAppDownloadUri);
    }
}
