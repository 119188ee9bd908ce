using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Windows;
using System.Windows.Markup;
using AutoMapper;
using CommunityToolkit.Mvvm.DependencyInjection;
using HandyControl.Themes;
using Microsoft.Extensions.DependencyInjection;
using NLog;
using Vellevex.ERP.Model.Constants;
using Vellevex.ERP.UI.Desktop.Shared.Configuration;
using Vellevex.ERP.UI.Desktop.Shared.View;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel;
using Vellevex.ERP.UI.Shared;
using Vellevex.ERP.UI.Shared.Configuration.AutoMapper;
using Vellevex.ERP.UI.Shared.Services;

namespace Vellevex.ERP.UI.Desktop;

/// <summary>
/// Démarrage du programme : lit appsettings.json, crée les services du client et ouvre la fenêtre principale
/// </summary>
public partial class App : Application
{
    protected override void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);

        // Langue des vues : la culture de l'application (nombres, dates et monnaie en fr-FR)
        CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = Globalization.ApplicationCulture;
        FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(Globalization.ApplicationCulture.IetfLanguageTag)));

        // Paramètres du programme
        var settings = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "appsettings.json"))).RootElement;
        AppSettings.WebApiBaseUri = settings.GetProperty("WebApiBaseUri").GetString()!;
        AppSettings.TempDirectory = Environment.ExpandEnvironmentVariables(settings.GetProperty("TempDirectory").GetString()!);
        AppSettings.AppTheme = Enum.Parse<ApplicationTheme>(settings.GetProperty("AppTheme").GetString()!);
        Directory.CreateDirectory(AppSettings.TempDirectory);
        ThemeResources.Current.RequestedTheme = AppSettings.AppTheme;

        // Journal : un fichier par jour dans le dossier temporaire
        LogManager.Setup().LoadConfiguration(builder => builder.ForLogger().WriteToFile(Path.Combine(AppSettings.TempDirectory, "logs", "${shortdate}.log")));

        // Services du client (ServiceManager les prend dans Ioc.Default)
        Ioc.Default.ConfigureServices(new ServiceCollection()
            .AddSingleton<AccountStore>()
            .AddSingleton(new MapperConfiguration(c => c.AddProfile<AutoMapperProfile>()).CreateMapper())
            .AddSingleton(new HttpClient { BaseAddress = new Uri(AppSettings.WebApiBaseUri) })
            .AddSingleton<ApiHttpClient>()
            .AddSingleton<IDataService, DataService>()
            .BuildServiceProvider());

        MainWindow = new MainView { DataContext = new MainViewModel() };
        MainWindow.Show();
    }
}
