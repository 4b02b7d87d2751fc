/*
 * Exercises a document's page collection: adding pages from files, streams, URIs, loaded images
 * and a hand-built DIB, checking index and range rules, removing pages, reading, replacing and
 * exporting page images, and the deskew, rotate and invert preprocessing commands. All tests share
 * one StartedEngine fixture and make their own documents from it. Expected widths identify pages,
 * because the samples differ in width: pages.tif holds pages 100, 200 and 300 pixels wide,
 * marks.png is 400 wide and arabic.png 1200.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Leadtools;
using Leadtools.Codecs;
using Leadtools.Forms.Ocr;
using Xunit;

namespace Leadtools.Forms.Ocr.Arabic.Tests
{
   public class PagesTests : IClassFixture<StartedEngine>
   {
      /// <summary>
      /// Widths are listed in collection order, so one array comparison checks both which pages are
      /// present and where they sit.
      /// </summary>
      private static int[] Widths(IOcrPageCollection pages)
      {
         System.Collections.Generic.List<int> widths = new System.Collections.Generic.List<int>();
         foreach (IOcrPage page in pages)
            widths.Add(page.Width);
         return widths.ToArray();
      }

      private readonly StartedEngine _started;

      public PagesTests(StartedEngine started)
      {
         _started = started;
      }

      [Fact]
      public void BuildsADocumentFromImages()
      {
         using (IOcrDocument document = _started.NewDocument())
         {
            IOcrPageCollection pages = document.Pages;
            // arabic.png is expected to become an 8-bit page of 1200 by 900 at 300 dpi.
            IOcrPage page = pages.AddPage(Data.Path("arabic.png"), null);
            Assert.Equal(1200, page.Width);
            Assert.Equal(900, page.Height);
            Assert.Equal(300, page.DpiX);
            Assert.Equal(8, page.BitsPerPixel);

            // Page numbers within a file are 1-based and inclusive, so 2 to 3 adds the 200 and 300
            // pixel pages.
            pages.AddPages(Data.Path("pages.tif"), 2, 3, null);
            Assert.Equal(new[] { 1200, 200, 300 }, Widths(pages));
            Assert.Equal(1, pages[1].BitsPerPixel);
            Assert.Equal(100, pages[1].DpiY);

            // InsertPage takes a 0-based collection index and loads the file's first page, so the
            // 100-wide page lands between 1200 and 200.
            pages.InsertPage(1, Data.Path("pages.tif"), null);
            Assert.Equal(new[] { 1200, 100, 200, 300 }, Widths(pages));
            using (FileStream stream = File.OpenRead(Data.Path("pages.tif")))
               pages.AddPages(stream, 1, 1, null);
            pages.AddPage(new Uri(Data.Path("marks.png")), null);
            // Loading pages 1 to -1 brings every page of the file into one image.
            using (RasterImage image = _started.Engine.RasterCodecsInstance.Load(Data.Path("pages.tif"), 0, CodecsLoadByteOrder.BgrOrGray, 1, -1))
            {
               // From a loaded image, 3 to 3 adds its third page (300); AddPage then takes the
               // image's current page, which is set to 2 (200).
               pages.AddPages(image, 3, 3, null);
               image.Page = 2;
               pages.AddPage(image, null);
            }
            Assert.Equal(new[] { 1200, 100, 200, 300, 100, 400, 300, 200 }, Widths(pages));

            // Remove returns true for a page of this document; after it and RemoveAt(0), the eight
            // pages drop to six.
            Assert.True(pages.Remove(pages[0]));
            pages.RemoveAt(0);
            Assert.Equal(6, pages.Count);
            pages.Clear();
            Assert.Empty(pages);
         }
      }

      [Fact]
      public unsafe void AddsADib()
      {
         // A packed 8-bit DIB of 3 x 2 pixels: header, gray palette, bottom-up rows of 4 bytes.
         int size = 40 + 256 * 4 + 8;
         // The size is 40 header bytes, 256 palette entries of 4 bytes each, and two rows of 3
         // one-byte pixels padded to 4 bytes: 1072 in all.
         IntPtr dib = Marshal.AllocHGlobal(size);
         try
         {
            byte* p = (byte*)dib;
            // The buffer is zeroed first, so every header field not written below is 0; the
            // pixels-per-metre fields at offsets 24 and 28 get 11811, which the DpiX check expects
            // to read back as 300 dpi.
            new Span<byte>(p, size).Clear();
            *(int*)p = 40;
            *(int*)(p + 4) = 3;
            *(int*)(p + 8) = 2;
            *(short*)(p + 12) = 1;
            *(short*)(p + 14) = 8;
            *(int*)(p + 24) = 11811;
            *(int*)(p + 28) = 11811;
            // A gray palette maps index i to gray i, so a stored byte is also the gray the page
            // should show.
            for (int i = 0; i < 256; i++)
               p[40 + i * 4] = p[41 + i * 4] = p[42 + i * 4] = (byte)i;
            // Pixel data starts after the 1024-byte palette; rows are stored bottom-up, so the
            // second 4-byte row is the top one, and its first byte, pixel (0, 0), is set to gray
            // 77.
            p[40 + 1024 + 4] = 77;

            using (IOcrDocument document = _started.NewDocument())
            {
               // The page is added from the packed DIB at the pointer, and the test still frees
               // that memory itself in the finally block.
               IOcrPage page = document.Pages.AddDib(dib, null);
               Assert.Equal(3, page.Width);
               Assert.Equal(2, page.Height);
               Assert.Equal(300, page.DpiX);
               using (RasterImage image = page.GetRasterImage())
                  Assert.Equal(77, Data.Gray((_BITMAPHANDLE*)image.CurrentBitmapHandle, 0, 0));
               // A zero DIB pointer is refused with ArgumentNullException.
               Assert.Throws<ArgumentNullException>(() => document.Pages.InsertDib(0, IntPtr.Zero, null));
            }
         }
         finally
         {
            Marshal.FreeHGlobal(dib);
         }
      }

      [Fact]
      public void ChecksRangesAndIndices()
      {
         // The document starts with the three pages of pages.tif, so valid collection indices run
         // from 0 to 2.
         using (IOcrDocument document = _started.NewDocument("pages.tif"))
         using (RasterImage image = _started.Engine.RasterCodecsInstance.Load(Data.Path("pages.tif"), 0, CodecsLoadByteOrder.BgrOrGray, 1, -1))
         {
            IOcrPageCollection pages = document.Pages;
            // For a loaded image, ranges are 1-based and inclusive; a range past the last page,
            // one starting at 0 and one running backward all give ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => pages.AddPages(image, 2, 4, null));
            Assert.Throws<ArgumentOutOfRangeException>(() => pages.AddPages(image, 0, 1, null));
            Assert.Throws<ArgumentOutOfRangeException>(() => pages.AddPages(image, 3, 2, null));
            // Index 4 lies beyond the three-page collection.
            Assert.Throws<ArgumentOutOfRangeException>(() => pages.InsertPage(4, image, null));
            // The same out-of-range request made from the file fails in the codec instead, as a
            // RasterException.
            Assert.Throws<RasterException>(() => pages.AddPages(Data.Path("pages.tif"), 2, 4, null));
            // The indexer returns null past the end instead of throwing.
            Assert.Null(pages[3]);
            // ExportPages and AutoPreprocess take 0-based first and last indices: 3 is past the
            // end, and 2 to 1 runs backward.
            Assert.Throws<ArgumentOutOfRangeException>(() => pages.ExportPages(0, 3));
            Assert.Throws<ArgumentOutOfRangeException>(() => pages.AutoPreprocess(OcrAutoPreprocessPageCommand.Invert, 2, 1, null));
            // None of the failed calls added a page.
            Assert.Equal(3, pages.Count);
         }
      }

      [Fact]
      public void RefusesRemovedPagesAndFilesThatAreNoImages()
      {
         using (IOcrDocument document = _started.NewDocument("pages.tif"))
         using (IOcrDocument other = _started.NewDocument("pages.tif"))
         {
            // The page object is kept after its removal to show it can no longer be used.
            IOcrPage removed = document.Pages[0];
            // A page from another document isn't found, so Remove returns false and removes
            // nothing.
            Assert.False(document.Pages.Remove(other.Pages[0]));
            document.Pages.RemoveAt(0);
            Assert.Throws<InvalidOperationException>(() => removed.GetRasterImage());
            Assert.Throws<InvalidOperationException>(() => removed.Zones.Count);
            Assert.Equal(2, document.Pages.Count);

            string notAnImage = _started.TempFile("png");
            File.WriteAllText(notAnImage, "not an image");
            // A file that isn't an image fails in the codec and leaves the page count unchanged.
            Assert.Throws<RasterException>(() => document.Pages.AddPage(notAnImage, null));
            Assert.Equal(2, document.Pages.Count);
         }
      }

      [Fact]
      public void GivesThePageImagesBack()
      {
         using (IOcrDocument document = _started.NewDocument("pages.tif"))
         {
            IOcrPageCollection pages = document.Pages;
            IOcrPage page = pages[0];
            Assert.Null(page.GetRasterImage(OcrPageType.Original));
            using (RasterImage image = page.GetRasterImage())
               Assert.Equal(new[] { 100, 80, 1 }, new[] { image.Width, image.Height, image.BitsPerPixel });
            // A thumbnail keeps the aspect ratio inside its box: 100 by 80 scaled to fit 50 by 50
            // gives 50 by 40.
            using (RasterImage thumbnail = page.CreateThumbnail(50, 50))
               Assert.Equal(new[] { 50, 40 }, new[] { thumbnail.Width, thumbnail.Height });

            using (RasterImage replacement = _started.Engine.RasterCodecsInstance.Load(Data.Path("marks.png"), 0, CodecsLoadByteOrder.BgrOrGray, 1, 1))
               page.SetRasterImage(replacement);
            Assert.Equal(400, page.Width);

            string png = _started.TempFile("png");
            // Page 2 is the third page of pages.tif, 300 wide.
            pages.ExportPage(2, png, RasterImageFormat.Png, 0);
            string tif = _started.TempFile("tif");
            // The TIFF is written with pages 0 and 1, then page 2 is appended, giving three pages.
            pages.ExportPages(0, 1, tif, RasterImageFormat.Tif, 1, 1, CodecsSavePageMode.Overwrite);
            pages.ExportPages(2, 2, tif, RasterImageFormat.Tif, 0, 3, CodecsSavePageMode.Append);
            MemoryStream stream = new MemoryStream();
            // Page 1, the 200-wide page, goes to the stream as BMP.
            pages.ExportPage(1, stream, RasterImageFormat.Bmp, 24);
            // A last index of -1 means through the end, so all three pages come back as one
            // multipage image.
            using (RasterImage all = pages.ExportPages(0, -1))
               Assert.Equal(3, all.PageCount);

            CodecsImageInfo info = _started.Engine.RasterCodecsInstance.GetInformation(tif, true);
            Assert.Equal(RasterImageFormat.Tif, info.Format);
            Assert.Equal(3, info.TotalPages);
            using (RasterImage appended = _started.Engine.RasterCodecsInstance.Load(tif, 0, CodecsLoadByteOrder.BgrOrGray, 1, -1))
            {
               // Loaded page 1 is the replaced 400-wide page; setting Page to 3 (1-based) shows
               // the appended 300-wide page.
               Assert.Equal(400, appended.Width);
               appended.Page = 3;
               Assert.Equal(300, appended.Width);
            }
            using (RasterImage exported = _started.Engine.RasterCodecsInstance.Load(png, 0, CodecsLoadByteOrder.BgrOrGray, 1, 1))
               Assert.Equal(300, exported.Width);
            // The stream is rewound so the load starts at the first byte written.
            stream.Position = 0;
            using (RasterImage exported = _started.Engine.RasterCodecsInstance.Load(stream, 0, CodecsLoadByteOrder.BgrOrGray, 1, 1))
               Assert.Equal(200, exported.Width);
         }
      }

      [Fact]
      public void StraightensASkewedPage()
      {
         // The straight arabic.png page serves as the control for the second half of the test.
         using (IOcrDocument document = _started.NewDocument("skewed.png", "arabic.png"))
         {
            IOcrPage page = document.Pages[0];
            int before;
            using (RasterImage image = page.GetRasterImage())
               before = Data.InkRows(image);
            // Deskewing a tilted block of text should shrink its vertical spread, so the number of
            // rows holding ink must fall by more than 25.
            page.AutoPreprocess(OcrAutoPreprocessPageCommand.Deskew, null);
            using (RasterImage image = page.GetRasterImage())
               Assert.True(Data.InkRows(image) < before - 25, before + " rows before, " + Data.InkRows(image) + " after");

            // A straight page stays as it is.
            int straight;
            using (RasterImage image = document.Pages[1].GetRasterImage())
               straight = Data.InkRows(image);
            // Deskew over indices 1 to 1 touches only the straight page, and its count of ink rows
            // must stay exactly the same.
            document.Pages.AutoPreprocess(OcrAutoPreprocessPageCommand.Deskew, 1, 1, null);
            using (RasterImage image = document.Pages[1].GetRasterImage())
               Assert.Equal(straight, Data.InkRows(image));
         }
      }

      [Fact]
      public unsafe void TurnsAnUpsideDownPageUpright()
      {
         using (IOcrDocument document = _started.NewDocument("upside-down.png", "arabic.png"))
         {
            // Rotate is applied to page 0 alone; the upright page 1 is the reference.
            document.Pages.AutoPreprocess(OcrAutoPreprocessPageCommand.Rotate, 0, 0, null);
            using (RasterImage turned = document.Pages[0].GetRasterImage())
            using (RasterImage upright = document.Pages[1].GetRasterImage())
            {
               int different = 0;
               // Both pages are compared over 1200 by 900 pixels, the size of arabic.png, after
               // each gray is reduced to dark or light by dividing it by 128.
               for (int y = 0; y < 900; y++)
                  for (int x = 0; x < 1200; x++)
                     if (Data.Gray((_BITMAPHANDLE*)turned.CurrentBitmapHandle, x, y) / 128 != Data.Gray((_BITMAPHANDLE*)upright.CurrentBitmapHandle, x, y) / 128)
                        different++;
               // Fewer than 1200 * 900 / 200 = 5400 differing pixels, under 0.5 %, counts as a
               // match.
               Assert.True(different < 1200 * 900 / 200, different + " pixels differ");
            }
         }
      }

      [Fact]
      public void TellsAndUndoesAnInvertedPage()
      {
         using (IOcrDocument document = _started.NewDocument("inverted.tif", "pages.tif"))
         {
            IOcrPage page = document.Pages[0];
            // inverted.tif is expected to read as inverted and pages.tif as normal.
            Assert.True(page.IsInverted());
            Assert.False(document.Pages[1].IsInverted());
            page.AutoPreprocess(OcrAutoPreprocessPageCommand.Invert, null);
            Assert.False(page.IsInverted());
            // Inverting leaves the page at 1 bit per pixel.
            Assert.Equal(1, page.BitsPerPixel);
         }
      }
   }
}
