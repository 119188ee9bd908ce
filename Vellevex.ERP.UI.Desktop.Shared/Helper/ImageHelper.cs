using System.IO;
using System.Windows.Media.Imaging;

namespace Vellevex.ERP.UI.Desktop.Shared.Helper;

/// <summary>
/// Lecture et conversion d'images
/// </summary>
public static class ImageHelper
{
    /// <summary>
    /// Charge l'image du fichier (le fichier n'est pas gardé ouvert)
    /// </summary>
    public static BitmapImage? ReadImageFromDisk(string filePath)
    {
        if (!File.Exists(filePath))
            return null;

        var image = new BitmapImage();
        image.BeginInit();
        // OnLoad reads the whole file during EndInit, so the file can be moved or deleted
        // afterwards.
        image.CacheOption = BitmapCacheOption.OnLoad;
        image.UriSource = new Uri(filePath, UriKind.Absolute);
        image.EndInit();
        // Once frozen, the image can be used from threads other than the one that loaded it.
        image.Freeze();
        return image;
    }

    /// <summary>
    /// Contenu PNG de l'image
    /// </summary>
    public static byte[]? BitmapImage_To_Byte(BitmapImage? image)
    {
        if (image is null)
            return null;

        // The output is always PNG, whatever the source format.
        var encoder = new PngBitmapEncoder();
        encoder.Frames.Add(BitmapFrame.Create(image));
        using var stream = new MemoryStream();
        encoder.Save(stream);
        return stream.ToArray();
    }
}
