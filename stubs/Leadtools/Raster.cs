// Stand-in for the host's imaging types (Leadtools namespace): rectangles and points, colours, the
// licence check, raster exceptions and RasterImage. RasterImage keeps each page's pixels in unmanaged
// memory, top-down rows padded to 4 bytes, described by a 216-byte _BITMAPHANDLE block. Depths:
// 1 bit (bit set = white), 8 bits (gray, 0 = black) and 24 bits (BGR). Conversions to and from
// pictures are handed to SkiaSharp.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SkiaSharp;

namespace Leadtools
{
   public struct LeadPoint
   {
      public LeadPoint(int x, int y) { X = x; Y = y; }
      public int X { get; set; }
      public int Y { get; set; }
   }

   public struct LeadRect
   {
      public LeadRect(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }
      public int X { get; set; }
      public int Y { get; set; }
      public int Width { get; set; }
      public int Height { get; set; }
      public int Left => X;
      public int Top => Y;
      public int Right => X + Width;
      public int Bottom => Y + Height;
      public static LeadRect Empty => new LeadRect();
      public bool IsEmpty => Width == 0 && Height == 0 && X == 0 && Y == 0;
      public static LeadRect FromLTRB(int left, int top, int right, int bottom) => new LeadRect(left, top, right - left, bottom - top);
      public static LeadRect Union(LeadRect a, LeadRect b) =>
         FromLTRB(Math.Min(a.Left, b.Left), Math.Min(a.Top, b.Top), Math.Max(a.Right, b.Right), Math.Max(a.Bottom, b.Bottom));
      public bool Contains(LeadPoint point) => point.X >= Left && point.X < Right && point.Y >= Top && point.Y < Bottom;
      public override string ToString() => string.Format("{0},{1},{2},{3}", X, Y, Width, Height);
   }

   public enum RasterKnownColor { Black, White }

   public struct RasterColor
   {
      public byte R, G, B;
      public RasterColor(int r, int g, int b) { R = (byte)r; G = (byte)g; B = (byte)b; }
      public static RasterColor FromKnownColor(RasterKnownColor color) =>
         color == RasterKnownColor.White ? new RasterColor(255, 255, 255) : new RasterColor(0, 0, 0);
   }

   public enum RasterSupportType { Ocr, OcrAdvanced, OcrZone, IcrProfessional, BarcodeRead, Document }

   /// <summary>Licence stand-in: every support type answers locked, and nothing unlocks it.</summary>
   public static class RasterSupport
   {
      public static bool IsLocked(RasterSupportType type) => true;
   }

   public enum RasterExceptionCode { Success = 0, InvalidFormat, FileOpen, PageNotFound, InvalidParameter, FeatureNotSupported }

   public class RasterException : Exception
   {
      public RasterException(RasterExceptionCode code) : base("Raster error: " + code) { Code = code; }
      public RasterExceptionCode Code { get; }
   }

   public enum RasterImageFormat { Unknown = 0, Png, Jpeg, Bmp, Tif }
   public enum RasterViewPerspective { TopLeft = 1 }
   [Flags] public enum RasterSizeFlags { None = 0, Bicubic = 4 }

   public unsafe class RasterImage : IDisposable
   {
      private readonly List<IntPtr> _pages = new List<IntPtr>();
      private int _page = 1;

      /// <summary>A blank (white) single-page image.</summary>
      public RasterImage(int width, int height, int bitsPerPixel, int xResolution, int yResolution)
      {
         _pages.Add(NewPage(width, height, bitsPerPixel, xResolution, yResolution));
      }

      private RasterImage() { }

      public int Page
      {
         get { return _page; }
         set
         {
            if (value < 1 || value > _pages.Count) throw new RasterException(RasterExceptionCode.PageNotFound);
            _page = value;
         }
      }

      public int PageCount => _pages.Count;
      public IntPtr CurrentBitmapHandle => _pages[_page - 1];
      private _BITMAPHANDLE* Handle => (_BITMAPHANDLE*)CurrentBitmapHandle;
      public int Width => Handle->Width;
      public int Height => Handle->Height;
      public int BitsPerPixel => Handle->BitsPerPixel;
      public int BytesPerLine => Handle->BytesPerLine;
      public int XResolution => Handle->XResolution;
      public int YResolution => Handle->YResolution;

      /// <summary>The format of the file the image was loaded from.</summary>
      public RasterImageFormat OriginalFormat { get; internal set; }

      /// <summary>When set, disposing leaves the pixel data to whoever copied the bitmap block.</summary>
      public bool NoFreeDataOnDispose { get; set; }

      /// <summary>Appends a copy of the current page of another image.</summary>
      public void AddPage(RasterImage image)
      {
         _BITMAPHANDLE* src = image.Handle;
         IntPtr page = NewPage(src->Width, src->Height, src->BitsPerPixel, src->XResolution, src->YResolution);
         Buffer.MemoryCopy(src->Pointer, ((_BITMAPHANDLE*)page)->Pointer, (long)src->BytesPerLine * src->Height, (long)src->BytesPerLine * src->Height);
         _pages.Add(page);
      }

      public RasterImage CreateThumbnail(int width, int height, int bitsPerPixel, RasterViewPerspective viewPerspective, RasterSizeFlags flags)
      {
         double scale = Math.Min((double)width / Width, (double)height / Height);
         int w = Math.Max(1, (int)(Width * scale)), h = Math.Max(1, (int)(Height * scale));
         using (SKBitmap source = ToBitmap())
         using (SKBitmap scaled = source.Resize(new SKImageInfo(w, h, source.ColorType), new SKSamplingOptions(SKCubicResampler.Mitchell)))
            return FromBitmap(scaled, bitsPerPixel, XResolution, YResolution);
      }

      /// <summary>Reads a packed DIB: a BITMAPINFOHEADER, its palette, then bottom-up rows.</summary>
      public static RasterImage FromDib(IntPtr dib)
      {
         byte* p = (byte*)dib;
         int headerSize = *(int*)p, width = *(int*)(p + 4), height = *(int*)(p + 8);
         int bpp = *(short*)(p + 14), colorsUsed = *(int*)(p + 32);
         int dpiX = (int)Math.Round(*(int*)(p + 24) * 0.0254), dpiY = (int)Math.Round(*(int*)(p + 28) * 0.0254);
         // Only 1, 8 and 24-bit DIBs are read here and any other depth throws InvalidFormat, and
         // an 8-bit palette DIB becomes a gray image through its palette. LEADTOOLS loads DIBs of
         // other depths and keeps palette images as palette images.
         if (bpp != 1 && bpp != 8 && bpp != 24) throw new RasterException(RasterExceptionCode.InvalidFormat);
         int paletteSize = bpp <= 8 ? (colorsUsed != 0 ? colorsUsed : 1 << bpp) : 0;
         byte* palette = p + headerSize, bits = palette + paletteSize * 4;
         bool bottomUp = height > 0;
         height = Math.Abs(height);
         int stride = ((width * bpp + 31) / 32) * 4;
         RasterImage image = new RasterImage(width, height, bpp == 24 ? 24 : 8, dpiX > 0 ? dpiX : 96, dpiY > 0 ? dpiY : 96);
         for (int y = 0; y < height; y++)
         {
            byte* src = bits + (long)(bottomUp ? height - 1 - y : y) * stride;
            byte* dst = image.Row(y);
            for (int x = 0; x < width; x++)
            {
               if (bpp == 24) { dst[x * 3] = src[x * 3]; dst[x * 3 + 1] = src[x * 3 + 1]; dst[x * 3 + 2] = src[x * 3 + 2]; continue; }
               int index = bpp == 8 ? src[x] : (src[x >> 3] >> (7 - (x & 7))) & 1;
               byte* q = palette + index * 4;
               dst[x] = (byte)((q[0] * 114 + q[1] * 587 + q[2] * 299) / 1000);
            }
         }
         return bpp == 1 ? image.ConvertTo(1) : image;
      }

      internal byte* Row(int y) => Handle->Pointer + (long)y * Handle->BytesPerLine;

      /// <summary>Gray level (0..255) of a pixel of the current page.</summary>
      internal int Gray(int x, int y) => Gray(Row(y), BitsPerPixel, x);

      /// <summary>Gray level (0..255) of pixel x of a row at a depth of 1 (bit set = white), 8 or 24 (BGR) bits.</summary>
      internal static int Gray(byte* row, int bitsPerPixel, int x)
      {
         switch (bitsPerPixel)
         {
            case 1: return ((row[x >> 3] >> (7 - (x & 7))) & 1) != 0 ? 255 : 0;
            case 8: return row[x];
            default: return (row[x * 3] * 114 + row[x * 3 + 1] * 587 + row[x * 3 + 2] * 299) / 1000;
         }
      }

      /// <summary>The current page as a SkiaSharp bitmap: Gray8 for 1 and 8 bits, Bgra8888 for colour.</summary>
      internal SKBitmap ToBitmap()
      {
         bool color = BitsPerPixel == 24;
         SKBitmap bitmap = new SKBitmap(Width, Height, color ? SKColorType.Bgra8888 : SKColorType.Gray8, SKAlphaType.Opaque);
         byte* dst = (byte*)bitmap.GetPixels();
         for (int y = 0; y < Height; y++)
         {
            byte* src = Row(y), d = dst + (long)y * bitmap.RowBytes;
            for (int x = 0; x < Width; x++)
            {
               if (color) { d[x * 4] = src[x * 3]; d[x * 4 + 1] = src[x * 3 + 1]; d[x * 4 + 2] = src[x * 3 + 2]; d[x * 4 + 3] = 255; }
               else d[x] = (byte)Gray(x, y);
            }
         }
         return bitmap;
      }

      /// <summary>A new single-page image from a bitmap, at the depth asked for (0 keeps gray or colour).</summary>
      internal static RasterImage FromBitmap(SKBitmap bitmap, int bitsPerPixel, int xResolution, int yResolution)
      {
         bool gray = bitmap.ColorType == SKColorType.Gray8;
         SKBitmap source = gray || bitmap.ColorType == SKColorType.Bgra8888 ? bitmap : bitmap.Copy(SKColorType.Bgra8888);
         RasterImage image = new RasterImage(source.Width, source.Height, gray ? 8 : 24, xResolution, yResolution);
         byte* pixels = (byte*)source.GetPixels();
         for (int y = 0; y < source.Height; y++)
         {
            byte* s = pixels + (long)y * source.RowBytes, d = image.Row(y);
            for (int x = 0; x < source.Width; x++)
            {
               if (gray) { d[x] = s[x]; continue; }
               // Transparent pixels are laid on white.
               int a = s[x * 4 + 3];
               for (int c = 0; c < 3; c++) d[x * 3 + c] = (byte)((s[x * 4 + c] * a + 255 * (255 - a)) / 255);
            }
         }
         if (source != bitmap) source.Dispose();
         return bitsPerPixel == 0 || bitsPerPixel == image.BitsPerPixel ? image : image.ConvertTo(bitsPerPixel);
      }

      /// <summary>A new single-page image holding the current page at another depth (1, 8 or 24).</summary>
      internal RasterImage ConvertTo(int bitsPerPixel)
      {
         RasterImage image = new RasterImage(Width, Height, bitsPerPixel, XResolution, YResolution);
         for (int y = 0; y < Height; y++)
         {
            byte* d = image.Row(y), s = Row(y);
            for (int x = 0; x < Width; x++)
            {
               if (bitsPerPixel == 24 && BitsPerPixel == 24) { d[x * 3] = s[x * 3]; d[x * 3 + 1] = s[x * 3 + 1]; d[x * 3 + 2] = s[x * 3 + 2]; continue; }
               int g = Gray(x, y);
               if (bitsPerPixel == 1) { if (g < 128) d[x >> 3] &= (byte)~(0x80 >> (x & 7)); }
               else if (bitsPerPixel == 8) d[x] = (byte)g;
               else d[x * 3] = d[x * 3 + 1] = d[x * 3 + 2] = (byte)g;
            }
         }
         return image;
      }

      /// <summary>Replaces the pixels of the current page with those of another image's current page.</summary>
      internal void ReplaceCurrentPage(RasterImage other)
      {
         FreePage(_pages[_page - 1], true);
         _pages[_page - 1] = other._pages[other._page - 1];
         other._pages.RemoveAt(other._page - 1);
         other.Dispose();
      }

      internal static RasterImage Combine(List<RasterImage> pages)
      {
         RasterImage image = new RasterImage();
         foreach (RasterImage page in pages)
         {
            image._pages.AddRange(page._pages);
            page._pages.Clear();
         }
         return image;
      }

      private static IntPtr NewPage(int width, int height, int bitsPerPixel, int xResolution, int yResolution)
      {
         if (width <= 0 || height <= 0) throw new RasterException(RasterExceptionCode.InvalidParameter);
         _BITMAPHANDLE* handle = (_BITMAPHANDLE*)NativeMemory.AllocZeroed((nuint)sizeof(_BITMAPHANDLE));
         handle->uStructSize = (uint)sizeof(_BITMAPHANDLE);
         handle->Width = width;
         handle->Height = height;
         handle->BitsPerPixel = bitsPerPixel;
         handle->BytesPerLine = ((width * bitsPerPixel + 31) / 32) * 4;
         handle->XResolution = xResolution;
         handle->YResolution = yResolution;
         nuint size = (nuint)((long)handle->BytesPerLine * height);
         handle->Pointer = (byte*)NativeMemory.Alloc(size);
         NativeMemory.Fill(handle->Pointer, size, 0xFF);
         return (IntPtr)handle;
      }

      private static void FreePage(IntPtr page, bool freeData)
      {
         _BITMAPHANDLE* handle = (_BITMAPHANDLE*)page;
         if (freeData) NativeMemory.Free(handle->Pointer);
         NativeMemory.Free(handle);
      }

      /// <summary>Frees the pixel data of a bitmap block copied out of an image marked NoFreeDataOnDispose.</summary>
      internal static void FreeData(_BITMAPHANDLE* handle)
      {
         NativeMemory.Free(handle->Pointer);
         handle->Pointer = null;
      }

      public void Dispose()
      {
         foreach (IntPtr page in _pages) FreePage(page, !NoFreeDataOnDispose);
         _pages.Clear();
         GC.SuppressFinalize(this);
      }
   }
}
