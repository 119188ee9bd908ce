/*
 * Handles file transfer for the UI: compressing local files, chunked upload with a hash check,
 * registering the upload as an application file, and chunked download and launch. The caller
 * should call CompressElementsAsync first, pass its result to AppFileUploadAsync, then give the
 * returned blob to AppFileSaveAsync. Transfers take a random per-transfer password, encrypted with
 * the server's RSA public key, and XOR chunk data with it in both directions. Both directions end
 * by comparing a local MD5 hash with the server's hash, and they return null on a mismatch.
 */
using AutoMapper;
using CommunityToolkit.Mvvm.DependencyInjection;
using NLog;
using System.Diagnostics;
using Fenvanex.Framework.Net.Crypto;
using Fenvanex.Framework.Net.Tools;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Extensions;
using Vellevex.ERP.Model.File;
using Vellevex.ERP.Model.Service.AppFile;
using Vellevex.ERP.UI.Shared.Model;
using Vellevex.ERP.UI.Shared.Services;

namespace Vellevex.ERP.UI.Shared.Managers;

public partial class ServiceManager
{
    //ivars
    private readonly ILogger _logger;
    private readonly IMapper _mapper;
    private readonly IDataService _dataService;
    /// <summary>
    /// Every this many chunks, the upload chunk size is recalculated from the throughput measured
    /// since the last sample.
    /// </summary>
    private readonly int _chunkSizeSampleInterval = 5;

    //constructor
    public ServiceManager()
    {
        // The mapper and data service come from the global container, so it must be configured
        // before any ServiceManager is built. GetRequiredService throws if either is missing.
        _logger = LogManager.GetCurrentClassLogger();
        _mapper = Ioc.Default.GetRequiredService<IMapper>();
        _dataService = Ioc.Default.GetRequiredService<IDataService>();
    }

    //methods

    #region Transfert de fichiers

    /// <summary>
    /// Compresse les fichiers dans une archive du dossier temporaire (pour ne pas éparpiller les fichiers sur le serveur)
    /// </summary>
    public async Task<CompressElementsResult> CompressElementsAsync(string directory, List<string> fileNames, string tempDirectory, CancellationToken cancellationToken = default, IProgress<ProgressMessageBase>? progress = null)
    {
        progress?.Report(new ProgressMessageBase("Compression des fichiers"));
        // A GUID file name lets several compressions share the same temp folder without
        // overwriting each other.
        var zipFilePath = Path.Combine(tempDirectory, Guid.NewGuid() + ".zip");
        // The token is checked only before the background task starts, and it does not stop a
        // compression already in progress.
        await Task.Run(() => ZipTools.CompressFiles(directory, fileNames, zipFilePath), cancellationToken);
        // This hash is the reference that the server's hash is compared with once the upload
        // finishes.
        return new CompressElementsResult { ZipFilePath = zipFilePath, InitialHash = FileTools.GetMd5HashFrompath(zipFilePath) };
    }

    /// <summary>
    /// Envoie l'archive par morceaux (chiffrés par un mot de passe que seul le serveur peut lire), puis contrôle son empreinte
    /// </summary>
    /// <param name="chunkSize">taille du premier morceau (0 : la plus petite), ajustée ensuite au débit</param>
    /// <returns>le fichier envoyé, null si l'empreinte du serveur diffère</returns>
    public async Task<BlobFileUpload> AppFileUploadAsync(CompressElementsResult compressedElements, CancellationToken cancellationToken, int chunkSize, IProgress<ProgressMessageBase>? progress)
    {
        var blobFile = (await _dataService.CreateBlobFileAsync(new CreateBlobFileRequest()))?.BlobFileUpload;
        if (blobFile == null)
            return null;

        // The password is new for each upload: 32 hex characters from the "N" GUID format.
        var password = Guid.NewGuid().ToString("N");
        var encryptedPassword = GetEncryptedPassword(blobFile.RsaPublicKey, password);
        var fileSize = new FileInfo(compressedElements.ZipFilePath).Length;
        long offset = 0, sampleOffset = 0;
        var sampleStart = DateTime.Now;
        // The first chunk is at least 4096 bytes. For example, passing 0 gives 4096.
        chunkSize = Math.Max(chunkSize, 4096);
        // The index starts at 1, so the size is resampled after the 5th, 10th and later chunks,
        // not on the first.
        for (int chunkIndex = 1; offset < fileSize; chunkIndex++)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var data = FileTools.GetChunk(compressedElements.ZipFilePath, offset, chunkSize);
            // The last chunk can be shorter than chunkSize, so the offset moves forward by the
            // bytes actually read.
            var bufferSize = data.Length;
            // With no server key the password is null, and chunks are sent unchanged.
            if (encryptedPassword != null)
                XorCryptographer.EncryptDecrypt(data, password);
            await _dataService.AddBlobFileChunkAsync(new AddBlobFileChunkRequest()
            {
                Chunk = new BlobFileChunk { BlobFileId = blobFile.Id, Offset = offset, BufferSize = bufferSize, Data = data, EncryptedPassword = encryptedPassword }
            });
            offset += bufferSize;
            // The multiplication is done in long. For example, 3,000 of 12,000 bytes reports 25.
            progress?.Report(new ProgressMessageBase((int)(offset * 100 / fileSize), 100));
            if (chunkIndex % _chunkSizeSampleInterval == 0)
            {
                // Uses the bytes sent since sampleStart (for example, offset 50,000 minus
                // sampleOffset 30,000 gives 20,000) to choose the next chunk size.
                chunkSize = FileTools.GetChunkSize(sampleStart, (int)(offset - sampleOffset));
                sampleStart = DateTime.Now;
                sampleOffset = offset;
            }
        }

        var check = await _dataService.CheckBlobFileHashAsync(new CheckBlobFileHashRequest() { BlobFileId = blobFile.Id, IsUploading = true });
        // A null check response also counts as a mismatch, because null never equals the initial
        // hash.
        if (check?.Hash != compressedElements.InitialHash)
        {
            _logger.Error($"Envoi du fichier {blobFile.Id} : empreinte différente");
            return null;
        }
        return blobFile;
    }

    /// <summary>
    /// Enregistre le fichier envoyé comme fichier de l'application
    /// </summary>
    public async Task<int?> AppFileSaveAsync(BlobFileUpload blobFileUpload, string name, string extension)
    {
        var response = await _dataService.SaveUploadedFileAsync(new SaveUploadedFileRequest() { BlobFileId = blobFileUpload.Id, Name = name, Extension = extension });
        return response?.AppFileId;
    }

    /// <summary>
    /// Télécharge un fichier de l'application dans le dossier cible
    /// </summary>
    /// <param name="overwrite">remplace un fichier du même nom, sinon le nom est numéroté</param>
    /// <returns>le chemin du fichier téléchargé, null si son empreinte diffère de celle du serveur</returns>
    public async Task<string> AppFileDownloadAsync(int appFileId, string name, string targetDirectory, string extension, bool overwrite = false)
    {
        var blobFile = (await _dataService.AppFileDownloadAsync(new AppFileDownloadRequest() { Id = appFileId }))?.BlobToDownload;
        // The server may still be preparing the file, so its state is polled every 500 ms. A null
        // poll response ends the loop and makes the method return null.
        while (blobFile?.State == DownloadState.InPreparation)
        {
            await Task.Delay(500);
            blobFile = (await _dataService.PollGetFileToDownloadStateAsync(new PollGetFileToDownloadStateRequest() { TempFileDownloadId = blobFile.Id }))?.BlobFileDownload;
        }
        if (blobFile == null)
            return null;

        // Without overwrite, FileTools picks a numbered name in the directory rather than
        // replacing an existing file.
        var filePath = overwrite ? Path.Combine(targetDirectory, name + extension) : FileTools.NewFileInDirectory(targetDirectory, name, extension, out _);
        var password = Guid.NewGuid().ToString("N");
        var encryptedPassword = GetEncryptedPassword(blobFile.RsaPublicKey, password);
        long offset = 0;
        // Creates or truncates the target, so chunks are appended to an empty file.
        File.Create(filePath).Close();
        while (offset < blobFile.FileSize)
        {
            var data = (await _dataService.GetBlobFileChunkAsync(new GetBlobFileChunkRequest()
            {
                Chunk = new BlobFileChunk { BlobFileId = blobFile.Id, Offset = offset, BufferSize = 2048000, EncryptedPassword = encryptedPassword }
            }))?.BlobChunk;
            // An empty or missing chunk stops the loop early. The hash check then rejects a file
            // that is not complete.
            if (data == null || data.Length == 0)
                break;
            if (encryptedPassword != null)
                XorCryptographer.EncryptDecrypt(data, password);
            // The offset advances by the value AppendChunk returns, which becomes the next
            // request's offset.
            offset += FileTools.AppendChunk(filePath, data, offset);
        }

        var check = await _dataService.CheckBlobFileHashAsync(new CheckBlobFileHashRequest() { BlobFileId = blobFile.Id, IsUploading = false });
        if (check?.Hash != FileTools.GetMd5HashFrompath(filePath))
        {
            _logger.Error($"Téléchargement du fichier {appFileId} : empreinte différente");
            // The file that fails the check is deleted, so callers never get a path to a bad copy.
            File.Delete(filePath);
            return null;
        }
        return filePath;
    }

    /// <summary>
    /// Télécharge un fichier de l'application dans le dossier temporaire et l'ouvre avec son programme
    /// </summary>
    public async Task AppFileLaunchAsync(int appFileId, string name, string tempDirectory, string extension)
    {
        // Downloads without overwrite, so an existing temp file with that name gets a numbered
        // sibling.
        var filePath = await AppFileDownloadAsync(appFileId, name, tempDirectory, extension);
        if (filePath != null)
        {
            // Launch errors are not caught here, unlike in EmailManager.
            Process.Start(new ProcessStartInfo(filePath) { UseShellExecute = true });
        }
    }

    /// <summary>
    /// An empty or missing key gives null, and that null turns off the XOR step for every chunk of
    /// that transfer.
    /// </summary>
    private static byte[] GetEncryptedPassword(string rsaPublicKey, string password)
        => string.IsNullOrEmpty(rsaPublicKey) ? null : RSAEncryption.Encrypt(rsaPublicKey, password);

    #endregion

    //others
    public class CompressElementsResult
    {
        /// <summary>
        /// The setters and getters are internal, so code outside this assembly can pass the result
        /// along but cannot read it.
        /// </summary>
        internal string ZipFilePath { get; set; }
        internal string InitialHash { get; set; }
    }
}
