/*
 * Moves page pixels between a RasterImage and unmanaged memory held in PageProperties.
 * CopyEnginePage copies the bits of one image page into a single block and builds a table of row
 * pointers into it; GetPageFromEngine copies those rows back into a new image; DeleteEnginePage
 * frees both blocks and the page's engine image. CreateEnginePage wraps the copy in the progress
 * helper's BeginPage/EndPage calls and returns null when the operation has been canceled.
 */
using System;

using Leadtools.Forms;
using Leadtools.Forms.Ocr.Arabic;
using Leadtools.Codecs;
using Leadtools.ImageProcessing.Core;

namespace Leadtools.Forms.Ocr.Arabic.Internal
{
	internal static class PagesHelper
	{

		/// <summary>
		/// _bits holds Height rows of BytesPerLine bytes and _scanLines holds Height pointers into
		/// _bits; both come from Module1.AllocateMemory and are released by DeleteEnginePage.
		/// </summary>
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
		/// Flattens a palette into red, green, blue byte triples with the reserved byte dropped,
		/// e.g. 8 bits gives 256 entries and 768 bytes; null palettes and depths outside 1 to 8
		/// give null.
		/// </summary>
		private static unsafe byte[] RgbQuadToByteArray(tagRGBQUAD *palette, int bitsPerPixel)
		{
			if (palette == null)
				return null;

			// This is a palette image, return the palette
			if (bitsPerPixel < 1 || bitsPerPixel > 8)
				return null;

			// size counts entries still to copy down to zero while i counts bytes written.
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

		/// <summary>
		/// Copies page imagePageNumber (1-based) of the image into unmanaged memory as a new engine
		/// page, reporting it as the next page; null when the image has a depth the engine cannot
		/// read (it reads 1, 8 and 24 bits) or the operation was canceled.
		/// </summary>
		public static unsafe PageProperties CreateEnginePage(RasterImage image, int imagePageNumber, ProgressCallbackHelper callbackHelper)
		{
			// BeginPage advances the reported page before the cancel check, and the finally block
			// runs EndPage even when the copy throws.
			callbackHelper.BeginPage();
			try
			{
				if (callbackHelper.IsCanceled)
					return null;
				return CopyEnginePage(image, imagePageNumber);
			}
			finally
			{
				callbackHelper.EndPage();
			}
		}

		internal static unsafe PageProperties CopyEnginePage(RasterImage image, int imagePageNumber)
		{
			// The image's active page is switched for the copy and restored in the finally block,
			// so the caller's page selection survives errors.
			int oldPage = image.Page;
			image.Page = imagePageNumber;
			try
			{
				_BITMAPHANDLE* bitmap = Leadtools.Forms.Ocr.Arabic.Module1.ToBitmapHandle(image.CurrentBitmapHandle);
				// Other depths return before any unmanaged memory is allocated.
				if (bitmap->BitsPerPixel != 1 && bitmap->BitsPerPixel != 8 && bitmap->BitsPerPixel != 24)
					return null;

				PageProperties props = new PageProperties();
				props.Width = bitmap->Width;
				props.Height = bitmap->Height;
				props.BitsPerPixel = bitmap->BitsPerPixel;
				props.BytesPerLine = bitmap->BytesPerLine;
				props.DpiX = bitmap->XResolution;
				props.DpiY = bitmap->YResolution;
				props.OriginalFormat = image.OriginalFormat;
				// Rows keep their padding, so the whole page is one block, e.g. BytesPerLine 1000
				// and Height 3000 give 3,000,000 bytes.
				uint size = (uint)(props.BytesPerLine * props.Height);
				props._bits = (byte*)global::Module1.AllocateMemory(size);
				global::Module1.CopyBytes(props._bits, bitmap->Pointer, size);
				props._scanLines = (byte**)global::Module1.AllocateMemory((uint)(props.Height * sizeof(byte*)));
				// Row y starts at y times BytesPerLine into the block, e.g. row 2 at offset 2000.
				for (int y = 0; y < props.Height; y++)
					props._scanLines[y] = props._bits + y * props.BytesPerLine;
				return props;
			}
			finally
			{
				image.Page = oldPage;
			}
		}

		/// <summary>
		/// A new image of the engine page, which the caller disposes.
		/// </summary>
		public static unsafe RasterImage GetPageFromEngine(PageProperties props)
		{
			RasterImage image = new RasterImage(props.Width, props.Height, props.BitsPerPixel, props.DpiX, props.DpiY);
			_BITMAPHANDLE* bitmap = Leadtools.Forms.Ocr.Arabic.Module1.ToBitmapHandle(image.CurrentBitmapHandle);
			// Rows are copied one at a time: the destination advances by the new bitmap's own
			// BytesPerLine and the source comes from the row table, BytesPerLine bytes each.
			for (int y = 0; y < props.Height; y++)
				global::Module1.CopyBytes(bitmap->Pointer + y * bitmap->BytesPerLine, props._scanLines[y], (uint)props.BytesPerLine);
			return image;
		}

		/// <summary>
		/// Frees the memory of a page's engine image.
		/// </summary>
		public static unsafe void DeleteEnginePage(OcrEngine engine, OcrDocument document, OcrPage page)
		{
			// Pointers are cleared after deletion so the page no longer refers to freed memory;
			// recognition data is freed after the image memory.
			PageProperties props = page._pageProps;
			if (props != null)
			{
				global::Module1.delete(props._bits);
				global::Module1.delete(props._scanLines);
				props._bits = null;
				props._scanLines = null;
			}
			global::Module1.delete(page._himage);
			page._himage = null;
			page.FreeRecognitionData();
		}
	}
}
