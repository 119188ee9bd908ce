/*
 * Describes a temporary file being prepared for download. FileTools.NewFileInDirectory produces
 * its path and id together, and the state starts as InPreparation.
 */
using System;
using Fenvanex.Framework.Net.Crypto;
using Fenvanex.Framework.Net.Tools;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.File;

public class TempFileDownload
{
    /// <summary>
    /// Id and Path can only be set by the constructors.
    /// </summary>
    public string Id { get; private set; }
    public RSAEncryption RsaKeys { get; set; }
    public string Path { get; private set; }
    public DownloadState State { get; set; }
    public long FileSize { get; set; }

    public TempFileDownload(string directoryPath, Guid uniqueIdentifier)
    {
        Path = FileTools.NewFileInDirectory(directoryPath, uniqueIdentifier, out var id);
        Id = id;
        State = DownloadState.InPreparation;
    }
    
    public TempFileDownload(string directoryPath, string baseName, string extension)
    {
        Path = FileTools.NewFileInDirectory(directoryPath, baseName, extension, out var id);
        Id = id;
        State = DownloadState.InPreparation;
    }    
    
    /// <summary>
    /// The shorter constructors pass null for the missing base name or extension.
    /// </summary>
    public TempFileDownload(string directoryPath, string baseName) : this(directoryPath, baseName, null)
    {
    }

    public TempFileDownload(string directoryPath) : this(directoryPath, null, null)
    {
    }
}
