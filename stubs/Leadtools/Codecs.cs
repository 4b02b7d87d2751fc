// Stand-in for the host's codecs (Leadtools.Codecs). PNG, JPEG and BMP are decoded and encoded by
// SkiaSharp, TIFF (multi-page) by BitMiracle.LibTiff.NET. Images come in as 1-bit (bilevel TIFF),
// 8-bit gray or 24-bit colour RasterImages; a file without a resolution gets the one of the options.
using System;
using System.Collections.Generic;
using System.IO;
using BitMiracle.LibTiff.Classic;
using SkiaSharp;

namespace Leadtools.Codecs
{
   public enum CodecsLoadByteOrder { Bgr = 0, BgrOrGray = 2 }
   public enum CodecsSavePageMode { Append, Overwrite }

   public class CodecsLoadOptions
   {
      public int XResolution { get; set; } = 96;
      public int YResolution { get; set; } = 96;
   }

   public class CodecsOptions
   {
      public CodecsLoadOptions Load { get; private set; } = new CodecsLoadOptions();

      public CodecsOptions Clone()
      {
         CodecsOptions options = new CodecsOptions();
         options.Load.XResolution = Load.XResolution;
         options.Load.YResolution = Load.YResolution;
         return options;
      }
   }

   public class CodecsImageInfo : IDisposable
   {
      public RasterImageFormat Format { get; internal set; }
      public int TotalPages { get; internal set; }
      public void Dispose() { }
   }

   public unsafe class RasterCodecs : IDisposable
   {
      public CodecsOptions Options { get; set; } = new CodecsOptions();

      public void Dispose() { }

      public CodecsImageInfo GetInformation(string fileName, bool totalPages)
      {
         byte[] data = File.ReadAllBytes(fileName);
         CodecsImageInfo info = new CodecsImageInfo { Format = Detect(data) };
         if (info.Format == RasterImageFormat.Tif)
            using (Tiff tiff = OpenTiff(new MemoryStream(data), "r")) info.TotalPages = tiff.NumberOfDirectories();
         else if (info.Format != RasterImageFormat.Unknown)
            info.TotalPages = 1;
         return info;
      }

      /// <summary>
      /// The bitsPerPixel and order arguments are ignored in this stub. The image keeps the depth
      /// it was decoded with, whereas LEADTOOLS converts the loaded image to the requested depth
      /// and byte order, and uses 0 to keep the file's own depth.
      /// </summary>
      public RasterImage Load(string fileName, int bitsPerPixel, CodecsLoadByteOrder order, int firstPage, int lastPage) =>
         Load(File.ReadAllBytes(fileName), firstPage, lastPage);

      public RasterImage Load(Uri uri, int bitsPerPixel, CodecsLoadByteOrder order, int firstPage, int lastPage)
      {
         // Only file URIs load in this stub. LEADTOOLS also loads images from http and https URIs.
         if (!uri.IsFile) throw new RasterException(RasterExceptionCode.FeatureNotSupported);
         return Load(uri.LocalPath, bitsPerPixel, order, firstPage, lastPage);
      }

      public RasterImage Load(Stream stream, int bitsPerPixel, CodecsLoadByteOrder order, int firstPage, int lastPage)
      {
         MemoryStream memory = new MemoryStream();
         stream.CopyTo(memory);
         return Load(memory.ToArray(), firstPage, lastPage);
      }

      /// <summary>One image holding pages firstPage..lastPage (1-based, -1 for the last page).</summary>
      private RasterImage Load(byte[] data, int firstPage, int lastPage)
      {
         RasterImage image = Decode(data, firstPage, lastPage);
         image.OriginalFormat = Detect(data);
         return image;
      }

      private RasterImage Decode(byte[] data, int firstPage, int lastPage)
      {
         RasterImageFormat format = Detect(data);
         if (format == RasterImageFormat.Unknown) throw new RasterException(RasterExceptionCode.InvalidFormat);
         if (format != RasterImageFormat.Tif)
         {
            if (firstPage != 1 || (lastPage != 1 && lastPage != -1)) throw new RasterException(RasterExceptionCode.PageNotFound);
            using (SKBitmap bitmap = SKBitmap.Decode(data))
            {
               if (bitmap == null) throw new RasterException(RasterExceptionCode.InvalidFormat);
               // Only a PNG's pHYs chunk is read for the resolution. JPEG and BMP files get the
               // load options' resolution even when they store their own, which LEADTOOLS reads
               // from the file.
               int dpi = PngResolution(data);
               return RasterImage.FromBitmap(bitmap, 0, dpi > 0 ? dpi : Options.Load.XResolution, dpi > 0 ? dpi : Options.Load.YResolution);
            }
         }
         List<RasterImage> pages = new List<RasterImage>();
         using (Tiff tiff = OpenTiff(new MemoryStream(data), "r"))
         {
            int count = tiff.NumberOfDirectories();
            if (lastPage == -1) lastPage = count;
            if (firstPage < 1 || lastPage > count || lastPage < firstPage) throw new RasterException(RasterExceptionCode.PageNotFound);
            for (int page = firstPage; page <= lastPage; page++)
            {
               tiff.SetDirectory((short)(page - 1));
               pages.Add(ReadTiffPage(tiff));
            }
         }
         return RasterImage.Combine(pages);
      }

      private RasterImage ReadTiffPage(Tiff tiff)
      {
         int width = tiff.GetField(TiffTag.IMAGEWIDTH)[0].ToInt(), height = tiff.GetField(TiffTag.IMAGELENGTH)[0].ToInt();
         int bits = Field(tiff, TiffTag.BITSPERSAMPLE, 1), samples = Field(tiff, TiffTag.SAMPLESPERPIXEL, 1);
         int photometric = Field(tiff, TiffTag.PHOTOMETRIC, 0);
         // The RESOLUTIONUNIT tag is not read, so a resolution stored per centimetre is taken as
         // dots per inch. LEADTOOLS converts it.
         int dpiX = (int)Math.Round(FieldF(tiff, TiffTag.XRESOLUTION)), dpiY = (int)Math.Round(FieldF(tiff, TiffTag.YRESOLUTION));
         if (dpiX <= 0) dpiX = Options.Load.XResolution;
         if (dpiY <= 0) dpiY = Options.Load.YResolution;
         if (samples == 1 && (bits == 1 || bits == 8) && (photometric == 0 || photometric == 1))
         {
            RasterImage image = new RasterImage(width, height, bits, dpiX, dpiY);
            byte[] line = new byte[tiff.ScanlineSize()];
            for (int y = 0; y < height; y++)
            {
               tiff.ReadScanline(line, y);
               byte* row = image.Row(y);
               for (int i = 0; i < line.Length; i++)
                  row[i] = photometric == 0 ? (byte)~line[i] : line[i];
            }
            return image;
         }
         // Every TIFF layout other than 1-bit or 8-bit single-sample gray comes back here as
         // 24-bit colour with any alpha dropped, palette and 16-bit pages included. LEADTOOLS
         // keeps the stored depth when no other depth is asked for.
         int[] raster = new int[width * height];
         if (!tiff.ReadRGBAImageOriented(width, height, raster, Orientation.TOPLEFT)) throw new RasterException(RasterExceptionCode.InvalidFormat);
         RasterImage color = new RasterImage(width, height, 24, dpiX, dpiY);
         for (int y = 0; y < height; y++)
         {
            byte* row = color.Row(y);
            for (int x = 0; x < width; x++)
            {
               int abgr = raster[y * width + x];
               row[x * 3] = (byte)Tiff.GetB(abgr); row[x * 3 + 1] = (byte)Tiff.GetG(abgr); row[x * 3 + 2] = (byte)Tiff.GetR(abgr);
            }
         }
         return color;
      }

      public void Save(RasterImage image, string fileName, RasterImageFormat format, int bitsPerPixel, int firstPage, int lastPage, int firstSavePageNumber, CodecsSavePageMode pageMode)
      {
         byte[] existing = pageMode == CodecsSavePageMode.Append && format == RasterImageFormat.Tif && File.Exists(fileName) ? File.ReadAllBytes(fileName) : null;
         using (FileStream stream = File.Create(fileName))
         {
            if (existing != null) stream.Write(existing, 0, existing.Length);
            stream.Position = 0;
            Save(image, stream, format, bitsPerPixel, firstPage, lastPage, firstSavePageNumber, pageMode);
         }
      }

      /// <summary>Writes pages firstPage..lastPage (-1 for the last); TIFF in Append mode adds them after the pages already in the stream.</summary>
      public void Save(RasterImage image, Stream stream, RasterImageFormat format, int bitsPerPixel, int firstPage, int lastPage, int firstSavePageNumber, CodecsSavePageMode pageMode)
      {
         if (lastPage == -1) lastPage = image.PageCount;
         if (firstPage < 1 || lastPage > image.PageCount || lastPage < firstPage) throw new RasterException(RasterExceptionCode.PageNotFound);
         int current = image.Page;
         try
         {
            if (format != RasterImageFormat.Tif)
            {
               image.Page = firstPage;
               if (format == RasterImageFormat.Bmp)
               {
                  // BMP is always written as 24-bit here, whatever bitsPerPixel asks for.
                  // LEADTOOLS writes the requested depth.
                  WriteBmp(image, stream);
                  return;
               }
               // PNG and JPEG ignore bitsPerPixel here, and JPEG uses a fixed quality of 90 rather
               // than the quality in LEADTOOLS' JPEG save options.
               SKEncodedImageFormat encoded = format == RasterImageFormat.Png ? SKEncodedImageFormat.Png
                  : format == RasterImageFormat.Jpeg ? SKEncodedImageFormat.Jpeg
                  : throw new RasterException(RasterExceptionCode.InvalidFormat);
               using (SKBitmap bitmap = image.ToBitmap())
               using (SKData data = bitmap.Encode(encoded, 90))
               {
                  if (data == null) throw new RasterException(RasterExceptionCode.FeatureNotSupported);
                  data.SaveTo(stream);
               }
               return;
            }
            MemoryStream memory = new MemoryStream();
            if (pageMode == CodecsSavePageMode.Append && stream.CanSeek && stream.Length > 0)
            {
               stream.Position = 0;
               stream.CopyTo(memory);
               memory.Position = 0;
            }
            using (Tiff tiff = OpenTiff(memory, memory.Length > 0 ? "a" : "w"))
            {
               for (int page = firstPage; page <= lastPage; page++)
               {
                  image.Page = page;
                  RasterImage converted = bitsPerPixel == 0 || bitsPerPixel == image.BitsPerPixel ? null : image.ConvertTo(bitsPerPixel);
                  WriteTiffPage(tiff, converted ?? image);
                  converted?.Dispose();
               }
            }
            byte[] written = memory.ToArray();
            if (stream.CanSeek) { stream.Position = 0; stream.SetLength(0); }
            stream.Write(written, 0, written.Length);
         }
         finally
         {
            image.Page = current;
         }
      }

      /// <summary>SkiaSharp does not encode BMP: the current page is written as a 24-bit BMP here.</summary>
      private static void WriteBmp(RasterImage image, Stream stream)
      {
         int stride = (image.Width * 3 + 3) / 4 * 4;
         BinaryWriter writer = new BinaryWriter(stream);
         writer.Write((byte)'B'); writer.Write((byte)'M');
         writer.Write(54 + stride * image.Height); writer.Write(0); writer.Write(54);
         writer.Write(40); writer.Write(image.Width); writer.Write(image.Height); writer.Write((short)1); writer.Write((short)24);
         writer.Write(0); writer.Write(stride * image.Height);
         writer.Write((int)Math.Round(image.XResolution / 0.0254)); writer.Write((int)Math.Round(image.YResolution / 0.0254));
         writer.Write(0); writer.Write(0);
         byte[] line = new byte[stride];
         for (int y = image.Height - 1; y >= 0; y--)
         {
            byte* row = image.Row(y);
            for (int x = 0; x < image.Width; x++)
            {
               if (image.BitsPerPixel == 24) { line[x * 3] = row[x * 3]; line[x * 3 + 1] = row[x * 3 + 1]; line[x * 3 + 2] = row[x * 3 + 2]; }
               else line[x * 3] = line[x * 3 + 1] = line[x * 3 + 2] = (byte)image.Gray(x, y);
            }
            writer.Write(line);
         }
         writer.Flush();
      }

      private static void WriteTiffPage(Tiff tiff, RasterImage image)
      {
         int bpp = image.BitsPerPixel;
         tiff.SetField(TiffTag.IMAGEWIDTH, image.Width);
         tiff.SetField(TiffTag.IMAGELENGTH, image.Height);
         tiff.SetField(TiffTag.BITSPERSAMPLE, bpp == 24 ? 8 : bpp);
         tiff.SetField(TiffTag.SAMPLESPERPIXEL, bpp == 24 ? 3 : 1);
         tiff.SetField(TiffTag.PHOTOMETRIC, bpp == 24 ? Photometric.RGB : Photometric.MINISBLACK);
         tiff.SetField(TiffTag.PLANARCONFIG, PlanarConfig.CONTIG);
         // RasterImageFormat.Tif is written compressed here: CCITT Group 4 for 1-bit pages and LZW
         // otherwise. LEADTOOLS writes that format uncompressed and uses other format values for
         // compressed TIFF.
         tiff.SetField(TiffTag.COMPRESSION, bpp == 1 ? Compression.CCITTFAX4 : Compression.LZW);
         tiff.SetField(TiffTag.XRESOLUTION, (float)image.XResolution);
         tiff.SetField(TiffTag.YRESOLUTION, (float)image.YResolution);
         tiff.SetField(TiffTag.RESOLUTIONUNIT, ResUnit.INCH);
         tiff.SetField(TiffTag.SUBFILETYPE, FileType.PAGE);
         byte[] line = new byte[tiff.ScanlineSize()];
         for (int y = 0; y < image.Height; y++)
         {
            byte* row = image.Row(y);
            for (int i = 0; i < line.Length; i++)
               line[i] = bpp == 24 && i % 3 != 1 ? row[i - i % 3 + 2 - i % 3] : row[i];
            tiff.WriteScanline(line, y);
         }
         tiff.WriteDirectory();
      }

      private static Tiff OpenTiff(MemoryStream stream, string mode)
      {
         Tiff.SetErrorHandler(new QuietTiffErrors());
         Tiff tiff = Tiff.ClientOpen("image", mode, stream, new TiffStream());
         if (tiff == null) throw new RasterException(RasterExceptionCode.InvalidFormat);
         return tiff;
      }

      private class QuietTiffErrors : TiffErrorHandler
      {
         public override void WarningHandler(Tiff tif, string method, string format, params object[] args) { }
         public override void WarningHandlerExt(Tiff tif, object clientData, string method, string format, params object[] args) { }
      }

      private static int Field(Tiff tiff, TiffTag tag, int fallback)
      {
         FieldValue[] value = tiff.GetField(tag);
         return value == null ? fallback : value[0].ToInt();
      }

      private static float FieldF(Tiff tiff, TiffTag tag)
      {
         FieldValue[] value = tiff.GetField(tag);
         return value == null ? 0 : value[0].ToFloat();
      }

      private static RasterImageFormat Detect(byte[] d)
      {
         if (d.Length > 8 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G') return RasterImageFormat.Png;
         if (d.Length > 3 && d[0] == 0xFF && d[1] == 0xD8) return RasterImageFormat.Jpeg;
         if (d.Length > 2 && d[0] == 'B' && d[1] == 'M') return RasterImageFormat.Bmp;
         if (d.Length > 4 && ((d[0] == 'I' && d[1] == 'I' && d[2] == 42) || (d[0] == 'M' && d[1] == 'M' && d[3] == 42))) return RasterImageFormat.Tif;
         return RasterImageFormat.Unknown;
      }

      /// <summary>The resolution of a PNG's pHYs chunk in dots per inch, 0 when it has none.</summary>
      private static int PngResolution(byte[] d)
      {
         for (int i = 8; i + 20 < d.Length && d[0] == 0x89;)
         {
            int length = (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3];
            if (d[i + 4] == 'p' && d[i + 5] == 'H' && d[i + 6] == 'Y' && d[i + 7] == 's' && d[i + 16] == 1)
               return (int)Math.Round(((d[i + 8] << 24) | (d[i + 9] << 16) | (d[i + 10] << 8) | d[i + 11]) * 0.0254);
            if (d[i + 4] == 'I' && d[i + 5] == 'D' && d[i + 6] == 'A' && d[i + 7] == 'T') break;
            i += length + 12;
         }
         return 0;
      }
   }
}
