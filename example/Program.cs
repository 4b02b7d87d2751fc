using System;
using System.IO;
using Leadtools.Forms.DocumentWriters;
using Leadtools.Forms.Ocr;
using Leadtools.Forms.Ocr.Arabic;

// Does the host's part: creates the engine, starts it with a work folder, adds the pages of an
// image file to a document, finds their zones, recognizes them, prints the text, saves the PDF and
// shuts the engine down.
class Program
{
   static int Main(string[] args)
   {
      if (args.Length != 2)
      {
         Console.Error.WriteLine("usage: Example <image file> <output PDF file>");
         return 2;
      }

      string workDirectory = Path.Combine(Path.GetTempPath(), "arabic-ocr-example");
      Directory.CreateDirectory(workDirectory);
      using (IOcrEngine engine = new OcrEngine())
      {
         engine.Startup(null, null, workDirectory, null);
         using (IOcrDocument document = engine.DocumentManager.CreateDocument())
         {
            document.Pages.AddPages(args[0], 1, -1, null);
            Console.WriteLine("Pages: {0}", document.Pages.Count);
            document.Pages.AutoZone(null);
            foreach (IOcrPage page in document.Pages)
            {
               Console.WriteLine("Page of {0}x{1} pixels at {2} dpi, {3} zones:", page.Width, page.Height, page.DpiX, page.Zones.Count);
               Console.Write(page.RecognizeText(null));
            }
            document.Save(args[1], DocumentFormat.Pdf, null);
            Console.WriteLine("Saved {0}", args[1]);
         }
         engine.Shutdown();
      }
      return 0;
   }
}
