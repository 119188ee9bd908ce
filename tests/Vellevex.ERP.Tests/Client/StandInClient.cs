using AutoMapper;
using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Vellevex.ERP.UI.Shared;
using Vellevex.ERP.UI.Shared.Configuration.AutoMapper;
using Vellevex.ERP.UI.Shared.Managers;
using Vellevex.ERP.UI.Shared.Services;
using Vellevex.ERP.WebApi.StandIn;
using Xunit;

namespace Vellevex.ERP.Tests.Client;

/// <summary>
/// Starts the stand-in server on a free loopback port and wires the client as the program does, in Ioc.Default
/// (which takes its services once per process: every client test shares this fixture).
/// </summary>
public sealed class StandInClient : IAsyncLifetime
{
    private WebApplication _server;

    public AccountStore AccountStore => Ioc.Default.GetRequiredService<AccountStore>();
    public ServiceManager ServiceManager { get; private set; }

    public async Task InitializeAsync()
    {
        // Port 0 lets the system pick a free port; the real address is in Urls only once
        // StartAsync has run.
        _server = StandInServer.Build(new[] { "--urls", "http://127.0.0.1:0" });
        await _server.StartAsync();
        // Ioc.Default can be configured only once per process, hence one fixture for the whole
        // collection.
        Ioc.Default.ConfigureServices(new ServiceCollection()
            .AddSingleton<AccountStore>()
            .AddSingleton(new MapperConfiguration(c => c.AddProfile<AutoMapperProfile>()).CreateMapper())
            .AddSingleton(new HttpClient { BaseAddress = new Uri(_server.Urls.First() + "/webapi/") })
            .AddSingleton<ApiHttpClient>()
            .AddSingleton<IDataService, DataService>()
            .BuildServiceProvider());
        ServiceManager = new ServiceManager();
        await SignInAsync();
    }

    /// <summary>
    /// Every test starts under this admin account; tests that log out or switch user call it again.
    /// </summary>
    public Task SignInAsync() => ServiceManager.AuthenticateAsync(null, "admin", "admin");

    /// <summary>Sends a document as the file editors do (compressed, then uploaded) and saves it as an application file.</summary>
    public async Task<int> UploadAsync(string directory, string fileName, byte[] bytes)
    {
        // Written into the directory first, as compression reads the file from there by name.
        File.WriteAllBytes(Path.Combine(directory, fileName), bytes);
        var zip = await ServiceManager.CompressElementsAsync(directory, new List<string> { fileName }, directory);
        var blob = await ServiceManager.AppFileUploadAsync(zip, CancellationToken.None, 4096, null);
        // Name and extension are stored apart: "devis.pdf" is saved as "devis" and ".pdf".
        return (await ServiceManager.AppFileSaveAsync(blob, Path.GetFileNameWithoutExtension(fileName), Path.GetExtension(fileName)))!.Value;
    }

    public async Task DisposeAsync() => await _server.StopAsync();
}

/// <summary>
/// Every class marked [Collection("Client")] shares one StandInClient, and xUnit runs their tests
/// one after the other, never in parallel.
/// </summary>
[CollectionDefinition("Client")]
public class ClientCollection : ICollectionFixture<StandInClient>
{
}
