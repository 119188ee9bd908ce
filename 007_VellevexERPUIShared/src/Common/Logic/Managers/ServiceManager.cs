using AutoMapper;
using CommunityToolkit.Mvvm.DependencyInjection;
using NLog;
using System.Security.AccessControl;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Extensions;
using Vellevex.ERP.Model.Utilities;
using Vellevex.ERP.UI.Shared.Model;
using Vellevex.ERP.UI.Shared.Services;

namespace Vellevex.ERP.UI.Shared.Managers;

public partial class ServiceManager
{
    //ivars
    private readonly int _chunkSizeSampleInterval = 5;

    //constructor
    public ServiceManager()
    {
        _logger = LogManager.GetCurrentClassLogger();
        _mapper = Ioc.Default.GetRequiredService<IMapper>();
        _dataService = Ioc.Default.GetRequiredService<IDataService>();
    }

    //methods
    //others
    public class CompressElementsResult
    {
        internal string ZipFilePath { get; set; }
        internal string InitialHash { get; set; }
    }
}
