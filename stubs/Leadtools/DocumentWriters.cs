// Stand-in for the host's document writer (Leadtools.Forms.DocumentWriters). It keeps an
// independent options object for every format and writes an OCR document as PDF through PDFsharp:
// each page at the size of its bitmap, each recognized word at its position in a DejaVu font
// (Debian's fonts-dejavu-core). The engine drives it through the callbacks of an OCR save. Other
// formats cannot pass the engine's licence check, so this stand-in does not write them.
using System;
using System.Collections.Generic;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

public enum DOCWRTOCR_OPERATION { BeginDocument, EndDocument, BeginPage, EndPage, BeginSave, EndSave }

/// <summary>Filled by the engine: slot 0 is 1 for a recognized page.</summary>
public struct _DOCWRTOCR_PAGE_PROPS { public int IsRecognized, Reserved1, Reserved2, Reserved3; }

/// <summary>Filled by the engine: type (0 text, 1 table, 2 graphic), then left, top, right, bottom in pixels.</summary>
public struct _DOCWRTOCR_ZONE_PROPS { public int Type, Left, Top, Right, Bottom, Reserved1, Reserved2; }

namespace Leadtools.Forms.DocumentWriters
{
   public enum DocumentFormat { User = -1, Ltd = 0, Pdf, Doc, Docx, Rtf, Html, Text, Xps }

   public class DocumentOptions
   {
      internal DocumentOptions(DocumentFormat format) { Format = format; }
      public DocumentFormat Format { get; }
      public string Creator { get; set; }
      internal DocumentOptions Clone() => new DocumentOptions(Format) { Creator = Creator };
   }

   public class DocumentProgressEventArgs : EventArgs
   {
      public DocumentProgressEventArgs(int percentage) { Percentage = percentage; }
      public int Percentage { get; }
      public bool Cancel { get; set; }
   }

   public struct DocumentWord
   {
      public string Text;
      public LeadRect Bounds;
      public int FontSize;
   }

   public unsafe delegate int DocumentWriterOperationCallback(object ocrData, DOCWRTOCR_OPERATION operation, int pageIndex);
   public unsafe delegate void DocumentWriterPagePropertiesCallback(object ocrData, void* userData, uint pageIndex, _DOCWRTOCR_PAGE_PROPS* props);
   public unsafe delegate uint DocumentWriterZoneCountCallback(object ocrData, void* userData, uint pageIndex);
   public unsafe delegate void DocumentWriterZonePropertiesCallback(object ocrData, void* userData, uint pageIndex, uint zoneIndex, _DOCWRTOCR_ZONE_PROPS* props);
   public unsafe delegate void DocumentWriterPageBitmapCallback(object ocrData, void* userData, uint pageIndex, _BITMAPHANDLE* bitmapHandle);
   public delegate void DocumentWriterZoneWordsCallback(object ocrData, uint pageIndex, uint zoneIndex, IList<DocumentWord> words);

   public class DocumentWriterOcrCallbacks
   {
      public DocumentWriterOperationCallback Operation;
      public DocumentWriterPagePropertiesCallback PageProperties;
      public DocumentWriterZoneCountCallback ZoneCount;
      public DocumentWriterZonePropertiesCallback ZoneProperties;
      public DocumentWriterPageBitmapCallback PageBitmap;
      public DocumentWriterZoneWordsCallback ZoneWords;
   }

   public unsafe class DocumentWriter
   {
      private const int Canceled = -100;
      private readonly Dictionary<DocumentFormat, DocumentOptions> _options = new Dictionary<DocumentFormat, DocumentOptions>();

      public DocumentWriter()
      {
         foreach (DocumentFormat format in Enum.GetValues(typeof(DocumentFormat)))
            _options[format] = new DocumentOptions(format);
      }

      public event EventHandler<DocumentProgressEventArgs> Progress;

      public DocumentOptions GetOptions(DocumentFormat format) => _options[format].Clone();

      public void SetOptions(DocumentFormat format, DocumentOptions options)
      {
         if (options == null) throw new ArgumentNullException("options");
         _options[format] = options.Clone();
      }

      /// <summary>Writes an OCR document of pageCount pages; false when a callback or a progress handler cancelled it.</summary>
      public bool SaveOcrDocument(string fileName, DocumentFormat format, int pageCount, object ocrData, DocumentWriterOcrCallbacks callbacks)
      {
         if (format != DocumentFormat.Pdf) throw new NotSupportedException("This document writer writes PDF only");
         if (callbacks.Operation(ocrData, DOCWRTOCR_OPERATION.BeginDocument, -1) == Canceled) return false;
         PdfDocument pdf = new PdfDocument();
         pdf.Info.Creator = _options[format].Creator ?? string.Empty;
         for (int pageIndex = 0; pageIndex < pageCount; pageIndex++)
         {
            if (callbacks.Operation(ocrData, DOCWRTOCR_OPERATION.BeginPage, pageIndex) == Canceled || !WritePage(pdf, ocrData, callbacks, (uint)pageIndex)
               || callbacks.Operation(ocrData, DOCWRTOCR_OPERATION.EndPage, pageIndex) == Canceled || !Report((pageIndex + 1) * 100 / pageCount))
               return false;
         }
         if (callbacks.Operation(ocrData, DOCWRTOCR_OPERATION.BeginSave, -1) == Canceled) return false;
         pdf.Save(fileName);
         return callbacks.Operation(ocrData, DOCWRTOCR_OPERATION.EndSave, -1) != Canceled
            && callbacks.Operation(ocrData, DOCWRTOCR_OPERATION.EndDocument, -1) != Canceled;
      }

      private bool Report(int percentage)
      {
         DocumentProgressEventArgs e = new DocumentProgressEventArgs(percentage);
         Progress?.Invoke(this, e);
         return !e.Cancel;
      }

      private static bool WritePage(PdfDocument pdf, object ocrData, DocumentWriterOcrCallbacks callbacks, uint pageIndex)
      {
         _DOCWRTOCR_PAGE_PROPS pageProps = new _DOCWRTOCR_PAGE_PROPS();
         callbacks.PageProperties(ocrData, null, pageIndex, &pageProps);
         _BITMAPHANDLE bitmap = new _BITMAPHANDLE();
         callbacks.PageBitmap(ocrData, null, pageIndex, &bitmap);
         // The engine hands over the bitmap's pixel data with the block; only the size is needed here.
         double scaleX = 72.0 / bitmap.XResolution, scaleY = 72.0 / bitmap.YResolution;
         PdfPage page = pdf.AddPage();
         page.Width = XUnit.FromPoint(bitmap.Width * scaleX);
         page.Height = XUnit.FromPoint(bitmap.Height * scaleY);
         RasterImage.FreeData(&bitmap);
         if (pageProps.IsRecognized == 0) return true;
         EnsureFonts();
         using (XGraphics graphics = XGraphics.FromPdfPage(page))
         {
            uint zoneCount = callbacks.ZoneCount(ocrData, null, pageIndex);
            for (uint zoneIndex = 0; zoneIndex < zoneCount; zoneIndex++)
            {
               _DOCWRTOCR_ZONE_PROPS zoneProps = new _DOCWRTOCR_ZONE_PROPS();
               callbacks.ZoneProperties(ocrData, null, pageIndex, zoneIndex, &zoneProps);
               if (zoneProps.Type != 0) continue;
               List<DocumentWord> words = new List<DocumentWord>();
               callbacks.ZoneWords(ocrData, pageIndex, zoneIndex, words);
               foreach (DocumentWord word in words)
               {
                  double height = word.Bounds.Height * scaleY;
                  double size = word.FontSize > 0 ? word.FontSize : Math.Max(1, height * 0.75);
                  XFont font = new XFont(DejaVuFonts.Family, size);
                  XRect box = new XRect(word.Bounds.X * scaleX, word.Bounds.Y * scaleY, word.Bounds.Width * scaleX, height);
                  string text = VisualOrder(word.Text);
                  // The engine measured the word in another typeface: it is narrowed to its box.
                  double width = graphics.MeasureString(text, font).Width;
                  if (width > box.Width)
                     font = new XFont(DejaVuFonts.Family, size * box.Width / width);
                  graphics.DrawString(text, font, XBrushes.Black, box, XStringFormats.Center);
               }
            }
         }
         return true;
      }

      /// <summary>PDFsharp lays glyphs out left to right: a right-to-left word is drawn reversed.</summary>
      private static string VisualOrder(string text)
      {
         if (!ThNativeMethods.IsRightToLeft(text))
            return text;
         char[] reversed = text.ToCharArray();
         Array.Reverse(reversed);
         return new string(reversed);
      }

      private static readonly object FontLock = new object();

      private static void EnsureFonts()
      {
         lock (FontLock)
            if (GlobalFontSettings.FontResolver == null)
               GlobalFontSettings.FontResolver = new DejaVuFonts();
      }

      private class DejaVuFonts : IFontResolver
      {
         public const string Family = "DejaVu Sans";
         private const string FontFile = "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf";
         public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic) => new FontResolverInfo(Family);
         public byte[] GetFont(string faceName) => File.ReadAllBytes(FontFile);
      }

      /// <summary>LTD files cannot be written here (the licence check refuses the format), so there is nothing to append.</summary>
      public void AppendLtd(string sourceFileName, string destinationFileName) =>
         throw new NotSupportedException("This document writer does not write LTD files");

      /// <summary>LTD files cannot be written here (the licence check refuses the format), so there is nothing to convert.</summary>
      public void Convert(string inputFileName, string outputFileName, DocumentFormat format) =>
         throw new NotSupportedException("This document writer does not write LTD files");
   }
}
