/*
 * Tests saving one recognized Arabic page as PDF and as XML, along with the save paths that
 * refuse, write nothing or write empty output. xUnit builds a new instance for each test, so the
 * constructor auto-zones and recognizes the page afresh each time, while the engine fixture is
 * shared across the class. The PDF checks read the output back through the Data helpers and
 * compare the drawn word boxes with the recognized word bounds. The XML checks show how the output
 * option flags control whether character elements and their attributes appear.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using Leadtools.Forms.DocumentWriters;
using Leadtools.Forms.Ocr;
using Xunit;

namespace Leadtools.Forms.Ocr.Arabic.Tests
{
   public class SavingTests : IClassFixture<StartedEngine>
   {
      private readonly StartedEngine _started;
      private readonly IOcrDocument _recognized;

      public SavingTests(StartedEngine started)
      {
         _started = started;
         // The constructor runs once per test, so each test gets its own recognized document while
         // the started engine is reused.
         _recognized = started.NewDocument("arabic.png");
         _recognized.Pages.AutoZone(null);
         _recognized.Pages.Recognize(null);
      }

      [Fact]
      public void SavesTheRecognizedWordsAsPdf()
      {
         string file = _started.TempFile("pdf");
         _recognized.Save(file, DocumentFormat.Pdf, null);
         string text = Data.PdfText(file);
         Assert.Contains("السلام", text);
         Assert.Contains("مرحبا", text);

         // Each word is drawn within the bounds it was recognized in (pdftotext gives points).
         List<LogicalRectangle> bounds = new List<LogicalRectangle>();
         foreach (IOcrZoneCharacters zone in _recognized.Pages[0].GetRecognizedCharacters())
            foreach (OcrWord word in zone.GetWords())
               bounds.Add(word.Bounds);
         // Each match yields four numeric groups in the order xMin, yMin, xMax, yMax, taken from
         // the bbox output of the PDF text.
         MatchCollection drawn = Regex.Matches(Data.PdfText(file, "-bbox"), "xMin=\"([\\d.]+)\" yMin=\"([\\d.]+)\" xMax=\"([\\d.]+)\" yMax=\"([\\d.]+)\"");
         Assert.NotEmpty(drawn);
         foreach (Match word in drawn)
         {
            // Skip(1) drops group 0, the whole match, and multiplying by 300/72 turns points into
            // pixels at 300 dpi; for example, 72 points becomes 300 pixels.
            double[] box = word.Groups.Values.Skip(1).Select(g => double.Parse(g.Value, CultureInfo.InvariantCulture) * 300 / 72).ToArray();
            // Horizontally a drawn box may overhang a word's bounds by up to 2 pixels, but its
            // vertical midpoint must lie strictly inside them; for example, yMin 100 and yMax 120
            // give a midpoint of 110.
            Assert.Contains(bounds, b => box[0] >= b.Left - 2 && box[2] <= b.Right + 2 && (box[1] + box[3]) / 2 > b.Top && (box[1] + box[3]) / 2 < b.Bottom);
         }

         MemoryStream stream = new MemoryStream();
         _recognized.Save(stream, DocumentFormat.Pdf, null);
         // A valid PDF stream begins with the four ASCII bytes of the "%PDF" header.
         Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(stream.ToArray(), 0, 4));
      }

      [Fact]
      public void RefusesEveryFormatButPdf()
      {
         foreach (DocumentFormat format in new[] { DocumentFormat.Text, DocumentFormat.Ltd, DocumentFormat.Docx })
            Assert.Throws<OcrSupportLockedException>(() => _recognized.Save(_started.TempFile("out"), format, null));
         Assert.Throws<ArgumentNullException>(() => _recognized.Save((string)null, DocumentFormat.Pdf, null));
      }

      [Fact]
      public void SavesPagesBeforeRecognitionAndLeavesAnEmptyDocumentUnwritten()
      {
         using (IOcrDocument document = _started.NewDocument("pages.tif"))
         {
            string file = _started.TempFile("pdf");
            document.Save(file, DocumentFormat.Pdf, null);
            // Pages are separated by form feeds, so "a\fb\fc\f" splits into four parts, and one
            // less than that gives three pages.
            Assert.Equal(3, Data.PdfText(file).Split('\f').Length - 1);
            // The pages were never recognized, so the PDF holds images but no text.
            Assert.Empty(Data.PdfText(file).Trim());
         }
         using (IOcrDocument empty = _started.Engine.DocumentManager.CreateDocument())
         {
            MemoryStream stream = new MemoryStream();
            empty.Save(stream, DocumentFormat.Pdf, null);
            // A document with no pages writes zero bytes rather than an empty PDF.
            Assert.Equal(0, stream.Length);
         }
      }

      [Fact]
      public void WritesNothingWhenTheSaveIsCanceled()
      {
         string file = _started.TempFile("pdf");
         // The progress callback aborts the save, and no file may be left behind.
         _recognized.Save(file, DocumentFormat.Pdf, data => data.Status = OcrProgressStatus.Abort);
         Assert.False(File.Exists(file));
         MemoryStream stream = new MemoryStream();
         _recognized.Save(stream, DocumentFormat.Pdf, data => data.Status = OcrProgressStatus.Abort);
         Assert.Equal(0, stream.Length);
      }

      [Fact]
      public void SavesTheResultAsXml()
      {
         XmlDocument words = new XmlDocument();
         // With no options set, the XML holds pages, zones, paragraphs, lines and words but no
         // character elements.
         words.LoadXml(_recognized.SaveXml(OcrXmlOutputOptions.None));
         Assert.Equal(2, words.SelectNodes("/pages/page/zone").Count);
         Assert.Equal("300", words.SelectSingleNode("/pages/page/@horizontal_resolution").Value);
         Assert.Equal("السلام", words.SelectSingleNode("/pages/page/zone/paragraph/line/word").InnerText);
         Assert.Null(words.SelectSingleNode("//character"));

         XmlDocument characters = new XmlDocument();
         string file = _started.TempFile("xml");
         _recognized.SaveXml(file, OcrXmlOutputOptions.Characters);
         characters.Load(file);
         Assert.Equal("ا", characters.SelectSingleNode("//word/character").InnerText);
         // Character elements alone carry no font_size; that attribute needs the
         // CharacterAttributes flag as well.
         Assert.Null(characters.SelectSingleNode("//character/@font_size"));

         XmlDocument attributes = new XmlDocument();
         MemoryStream stream = new MemoryStream();
         _recognized.SaveXml(stream, OcrXmlOutputOptions.Characters | OcrXmlOutputOptions.CharacterAttributes);
         // The writer closes the stream it wrote to.
         Assert.False(stream.CanRead);
         // ToArray still returns the bytes of a closed MemoryStream, so the written XML can be
         // reloaded.
         attributes.Load(new MemoryStream(stream.ToArray()));
         XmlNode character = attributes.SelectSingleNode("//character");
         Assert.Equal("ar", character.Attributes["language"].Value);
         Assert.Equal("no", character.Attributes["bold"].Value);
         Assert.NotNull(character.Attributes["font_size"]);
      }
   }
}
