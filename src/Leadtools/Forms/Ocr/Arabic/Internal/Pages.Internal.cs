using System;

using Leadtools.Forms;
using Leadtools.Codecs;
using Leadtools.ImageProcessing.Core;

namespace Leadtools.Forms.Ocr.Arabic.Internal
{
	/// <summary>
	/// Page layout data for handing image memory to native code.
	/// </summary>
	internal static class PagesHelper
	{

		public class PageProperties
		{
			public int Width, Height;
			public int BitsPerPixel;

			public unsafe byte **_scanLines;
			public unsafe byte *_bits;

			public int BytesPerLine;
			public RasterImageFormat OriginalFormat;
			public int DpiX;
			public int DpiY;

			public PageProperties()
			{
			}

			public unsafe System.IntPtr ScanLines
			{
				get
				{
					return new IntPtr(_scanLines);
				}
			}
		}

		private static unsafe tagRGBQUAD* GetPalette(OcrEngine engine, TH_IMAGE_T *pageHandle)
		{
			return null;
		}

		/// <summary>
		/// Flattens a palette to RGB triples; null for a null palette or a depth outside 1..8.
		/// </summary>
		private static unsafe byte[] RgbQuadToByteArray(tagRGBQUAD *palette, int bitsPerPixel)
		{
			if (palette == null)
				return null;

			// This is a palette image, return the palette
			if (bitsPerPixel < 1 || bitsPerPixel > 8)
				return null;

			// An n-bit palette has 2^n entries, e.g. 8 bits gives 256 entries and 768 bytes; the
			// reserved byte of each entry is dropped.
			int size = 1 << bitsPerPixel;
			byte[] bytes = new byte[size * 3];
		
			int i = 0;
			if (i < size)
			{
				tagRGBQUAD *rgb = palette;
				do
				{
					bytes[i] = rgb->rgbRed;
					i++;
					bytes[i] = rgb->rgbGreen;
					i++;
					bytes[i] = rgb->rgbBlue;
					i++;
					rgb++;
					size--;
				} while (size != 0);
			}

			return bytes;
		}
	}
}
