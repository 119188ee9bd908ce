/*
 * Describes a temporary file being received by upload. FileTools.NewFileInDirectory produces its
 * path and id together, and the state starts as InPreparation.
 */
using System;
using Fenvanex.Framework.Net.Crypto;
using Fenvanex.Framework.Net.Tools;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.File;

public class TempFileUpload
{
    public string Id { get; private set; }
    public RSAEncryption RsaKeys { get; set; }
    public string Path { get; private set; }
    public UploadState State { get; set; }

    public TempFileUpload(string directoryPath, Guid uniqueIdentifier)
    {
        Path = FileTools.NewFileInDirectory(directoryPath, uniqueIdentifier, out var id);
        Id = id;
        State = UploadState.InPreparation;
    }
    
    public TempFileUpload(string directoryPath, string baseName, string extension)
    {
        Path = FileTools.NewFileInDirectory(directoryPath, baseName, extension, out var id);
        Id = id;
        State = UploadState.InPreparation;
    }    
    
    /// <summary>
    /// The shorter constructors pass null for the missing base name or extension.
    /// </summary>
    public TempFileUpload(string directoryPath, string baseName) : this(directoryPath, baseName, null)
    {
    }

    public TempFileUpload(string directoryPath) : this(directoryPath, null, null)
    {
    }

    /// <summary>
    /// The only way to change Path after construction; Id keeps the value it had.
    /// </summary>
    public void SetPath(string path)
    {
        Path = path;
    }
}
