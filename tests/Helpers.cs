/*
 * Shared test support: StartedEngine gives test classes a running engine with a private temporary
 * folder and builds documents from sample images. Data finds those samples beside the test
 * binaries, reads text from PDFs and inspects pixels of loaded images. The pixel helpers read
 * bitmap memory directly through the image's raster handle, so they depend on the bit depths Gray
 * handles.
 */
using System;
using System.Diagnostics;
using System.IO;
using Leadtools;
using Leadtools.Forms.Ocr;
using Leadtools.Forms.Ocr.Arabic;
using Xunit;

// The engine's progress reporting goes through one static helper, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Leadtools.Forms.Ocr.Arabic.Tests
{
   /// <summary>An engine started as the example starts it, with its own work folder.</summary>
   public sealed class StartedEngine : IDisposable
   {
      public StartedEngine()
      {
         // The GUID in "N" form, 32 hex digits with no hyphens, gives every instance a folder of
         // its own, so engines never share files.
         WorkDirectory = Path.Combine(Path.GetTempPath(), "ocr-tests-" + Guid.NewGuid().ToString("N"));
         Directory.CreateDirectory(WorkDirectory);
         Engine = new OcrEngine();
         // The engine is started at once, so every member is usable as soon as the constructor
         // returns.
         Engine.Startup(null, null, WorkDirectory, null);
      }

      public IOcrEngine Engine { get; }
      public string WorkDirectory { get; }

      /// <summary>
      /// Only a path is produced; the caller creates the file, and it is removed with the folder on
      /// Dispose.
      /// </summary>
      public string TempFile(string extension) => Path.Combine(WorkDirectory, Guid.NewGuid().ToString("N") + "." + extension);

      public IOcrDocument NewDocument(params string[] images)
      {
         IOcrDocument document = Engine.DocumentManager.CreateDocument();
         foreach (string image in images)
            document.Pages.AddPages(Data.Path(image), 1, -1, null);
         return document;
      }

      public void Dispose()
      {
         // The engine is disposed before the folder is deleted recursively; the recursive delete
         // also removes any file made through TempFile.
         Engine.Dispose();
         Directory.Delete(WorkDirectory, true);
      }
   }

   public static class Data
   {
      /// <summary>
      /// Samples are looked up in a data folder next to the test assembly, not relative to the
      /// current directory.
      /// </summary>
      public static string Path(string name) => System.IO.Path.Combine(AppContext.BaseDirectory, "data", name);

      /// <summary>The text that pdftotext reads from a PDF file, with the options given.</summary>
      public static string PdfText(string fileName, params string[] options)
      {
         ProcessStartInfo start = new ProcessStartInfo("pdftotext") { RedirectStandardOutput = true, UseShellExecute = false };
         foreach (string option in options)
            start.ArgumentList.Add(option);
         // Options go before the file name, and the final "-" asks pdftotext to write to standard
         // output.
         start.ArgumentList.Add(fileName);
         start.ArgumentList.Add("-");
         using (Process process = Process.Start(start))
         {
            // Output is read to the end before waiting, so a full pipe cannot leave the child
            // blocked while this thread waits for it to exit.
            string text = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return text;
         }
      }

      /// <summary>How many rows of the image's current page hold a dark pixel.</summary>
      public static unsafe int InkRows(RasterImage image)
      {
         // The scan walks the raw bitmap memory, so only the image's current page is counted.
         _BITMAPHANDLE* bitmap = (_BITMAPHANDLE*)image.CurrentBitmapHandle;
         int rows = 0;
         for (int y = 0; y < bitmap->Height; y++)
         {
            for (int x = 0; x < bitmap->Width; x++)
            {
               // A gray below 128 counts as dark; the first dark pixel settles the row, so the
               // scan moves on to the next row.
               if (Gray(bitmap, x, y) < 128)
               {
                  rows++;
                  break;
               }
            }
         }
         return rows;
      }

      public static unsafe int Gray(_BITMAPHANDLE* bitmap, int x, int y)
      {
         // Rows lie BytesPerLine apart, which can be more than the pixel bytes themselves because
         // of padding.
         byte* row = bitmap->Pointer + y * bitmap->BytesPerLine;
         switch (bitmap->BitsPerPixel)
         {
            // At 1 bit, pixel x is bit 7 - x mod 8 of byte x / 8, so x = 10 reads bit 5 of byte 1;
            // a set bit reads as white (255) and a clear bit as black (0).
            case 1: return ((row[x >> 3] >> (7 - (x & 7))) & 1) != 0 ? 255 : 0;
            case 8: return row[x];
            // Any other depth is read as three bytes per pixel and averaged.
            default: return (row[x * 3] + row[x * 3 + 1] + row[x * 3 + 2]) / 3;
         }
      }
   }
}
