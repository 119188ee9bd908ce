/*
 * Reads the pixel dimensions of an image held in a byte array by decoding it with System.Drawing.
 */
using System.Drawing;

namespace Vellevex.ERP.Model.Extensions
{
	public static class ImageExtensions
	{
		public static Size GetSize(this byte[] src)
		{
			// Size.Empty is returned for null input or for any bytes that fail to decode, because
			// every exception is swallowed.
			Size result = Size.Empty;

			if (src != null)
			{
				try
				{
					using var memoryStream = new MemoryStream(src);
					using var image = Image.FromStream(memoryStream);

					result = image.Size;
				}
				catch
				{
					//doNothing!
				}
			}

			return result;
		}
	}
}
