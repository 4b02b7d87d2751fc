/*
 * Runs recognition on sample pages through a shared StartedEngine. It covers automatic zoning and
 * text reading of an Arabic page, zones placed by hand, editing recognized characters and words,
 * OMR zones read as state characters, and progress reports and aborting through the callback.
 * Results are checked through the page's character collection, which keeps one entry per zone and
 * marks word, line and zone ends with position flags. The OMR options belong to the shared engine,
 * so the OMR test restores them afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Leadtools.Forms;
using Leadtools.Forms.DocumentWriters;
using Leadtools.Forms.Ocr;
using Xunit;

namespace Leadtools.Forms.Ocr.Arabic.Tests
{
   public class RecognitionTests : IClassFixture<StartedEngine>
   {
      private readonly StartedEngine _started;

      public RecognitionTests(StartedEngine started)
      {
         _started = started;
      }

      [Fact]
      public void RecognizesTheTextOfAnArabicPage()
      {
         using (IOcrDocument document = _started.NewDocument("arabic.png"))
         {
            IOcrPage page = document.Pages[0];
            // RecognizeText recognizes the zoned page and returns its text, and it leaves
            // IsRecognized set.
            page.AutoZone(null);
            string text = page.RecognizeText(null);
            Assert.Contains("السلام", text);
            Assert.Contains("عليكم", text);
            Assert.Contains("مرحبا", text);
            Assert.True(page.IsRecognized);

            IOcrPageCharacters characters = page.GetRecognizedCharacters();
            // Two zones were found, each with its own list of characters.
            Assert.Equal(2, characters.Count);
            IOcrZoneCharacters first = characters.FindZoneCharacters(0);
            OcrCharacter last = first[first.Count - 1];
            // The last character of a zone carries all three end flags at once.
            Assert.Equal(OcrCharacterPosition.EndOfWord | OcrCharacterPosition.EndOfLine | OcrCharacterPosition.EndOfZone, last.Position);
            // Inside the zone, a word break shows as a character flagged EndOfWord alone.
            Assert.Contains(first, c => c.Position == OcrCharacterPosition.EndOfWord);
            Assert.All(first, c => Assert.InRange(c.FontSize, 8, 30));

            IList<OcrWord> words = first.GetWords();
            Assert.Equal("السلام", words[0].Value);
            Assert.Equal(4, words.Count);
            // The first word of the line is its rightmost.
            Assert.True(words[0].Bounds.Left > words[1].Bounds.Left);
            // At 300 dpi both ways with inches as the unit, a word 300 pixels wide comes back 1
            // inch wide; the check allows 0.01 inch either side.
            IList<OcrWord> inches = first.GetWords(300, 300, LogicalUnit.Inch);
            Assert.Equal(LogicalUnit.Inch, inches[0].Bounds.Unit);
            Assert.InRange(inches[0].Bounds.Width, words[0].Bounds.Width / 300 - 0.01, words[0].Bounds.Width / 300 + 0.01);
         }
      }

      [Fact]
      public void RecognizesTheZonesSetByHandOnSeveralPages()
      {
         using (IOcrDocument document = _started.NewDocument("arabic.png", "arabic.png"))
         {
            OcrZone zone = new OcrZone();
            zone.ZoneType = OcrZoneType.Text;
            // Pixel bounds are set on the second page only, placed to take in one word of the page
            // and not the other.
            zone.Bounds = new LogicalRectangle(600, 560, 560, 160, LogicalUnit.Pixel);
            document.Pages[1].Zones.Add(zone);
            // Indices 1 to 1 recognize only the second page, so the first stays unrecognized.
            document.Pages.Recognize(1, 1, null);
            Assert.False(document.Pages[0].IsRecognized);
            string text = document.Pages[1].RecognizeText(null);
            Assert.Contains("مرحبا", text);
            Assert.DoesNotContain("السلام", text);
         }
      }

      [Fact]
      public void ReplacesCharactersAndEditsAWord()
      {
         using (IOcrDocument document = _started.NewDocument("arabic.png"))
         {
            IOcrPage page = document.Pages[0];
            // Before recognition there are no characters to get.
            Assert.Throws<InvalidOperationException>(() => page.GetRecognizedCharacters());
            Assert.Throws<InvalidOperationException>(() => page.SetRecognizedCharacters(page.GetRecognizedCharacters()));
            page.AutoZone(null);
            page.Recognize(null);

            IOcrPageCharacters characters = page.GetRecognizedCharacters();
            IOcrZoneCharacters zone = characters[0];
            IList<OcrWord> words = zone.GetWords();
            // UpdateWord replaces word 1 of zone 0, and the passed word list shows the new value
            // as well.
            characters.UpdateWord(words, 0, 1, "أهلا");
            Assert.Equal("أهلا", words[1].Value);
            // The following words are renumbered, so the next word starts right after the edited
            // word's new last character.
            Assert.Equal(words[2].FirstCharacterIndex, words[1].LastCharacterIndex + 1);
            // A fresh GetWords call also sees the edit, so the characters themselves were changed.
            Assert.Equal("أهلا", zone.GetWords()[1].Value);

            // The last character of each zone is made to end its word, line and zone.
            zone.RemoveAt(zone.Count - 1);
            OcrCharacter lastButOne = zone[zone.Count - 1];
            lastButOne.Position = OcrCharacterPosition.None;
            // The changed character is written back through the indexer, which leaves the zone
            // with no end flags at all before SetRecognizedCharacters.
            zone[zone.Count - 1] = lastButOne;
            page.SetRecognizedCharacters(characters);
            OcrCharacter last = page.GetRecognizedCharacters()[0].Last();
            Assert.Equal(OcrCharacterPosition.EndOfWord | OcrCharacterPosition.EndOfLine | OcrCharacterPosition.EndOfZone, last.Position);
         }
      }

      [Fact]
      public void ReadsMarksAsStateCharacters()
      {
         using (IOcrDocument document = _started.NewDocument("marks.png"))
         {
            // The OMR options belong to the shared fixture engine, so the finally block restores
            // the defaults '0' and '1' for the other tests.
            IOcrOmrOptions options = _started.Engine.ZoneManager.OmrOptions;
            options.SetStateRecognitionCharacter(OcrOmrZoneState.Unfilled, 'N');
            options.SetStateRecognitionCharacter(OcrOmrZoneState.Filled, 'Y');
            try
            {
               IOcrPage page = document.Pages[0];
               // A text zone over blank paper comes first: it reads nothing and has no entry.
               foreach (int left in new[] { 170, 40, 240 })
               {
                  OcrZone zone = new OcrZone();
                  zone.ZoneType = OcrZoneType.Text;
                  // Only the blank text zone at left 170 keeps the default fill; the zones at 40
                  // and 240 are read as OMR.
                  zone.FillMethod = left == 170 ? OcrZoneFillMethod.Default : OcrZoneFillMethod.Omr;
                  zone.Bounds = new LogicalRectangle(left, 40, left == 170 ? 60 : 120, 120, LogicalUnit.Pixel);
                  page.Zones.Add(zone);
               }
               page.Recognize(null);

               // Zone indices follow the order the zones were added: 1 is the unfilled mark and 2
               // the filled one.
               Assert.Equal(OcrOmrZoneState.Unfilled, page.Zones[1].OmrState);
               Assert.Equal(OcrOmrZoneState.Filled, page.Zones[2].OmrState);
               IOcrPageCharacters characters = page.GetRecognizedCharacters();
               // The blank zone has no entry, so the list holds two items, found by zone index
               // rather than by position in the list.
               Assert.Equal(2, characters.Count);
               OcrCharacter unfilled = Assert.Single(characters.FindZoneCharacters(1)), filled = Assert.Single(characters.FindZoneCharacters(2));
               Assert.Equal(new[] { 'N', 'Y' }, new[] { unfilled.Code, filled.Code });
               Assert.True(filled.Confidence > 0);
               // An OMR character carries only the Omr position flag, with no end flags.
               Assert.Equal(OcrCharacterPosition.Omr, filled.Position);
            }
            finally
            {
               options.SetStateRecognitionCharacter(OcrOmrZoneState.Unfilled, '0');
               options.SetStateRecognitionCharacter(OcrOmrZoneState.Filled, '1');
            }
         }
      }

      [Fact]
      public void ReportsProgressOnEveryLongOperation()
      {
         using (IOcrDocument document = _started.Engine.DocumentManager.CreateDocument())
         {
            List<string> reports = new List<string>();
            // Each report is recorded as page index, operation and percentage, so whole reports
            // can be compared as strings.
            OcrProgressCallback callback = data => reports.Add(data.CurrentPageIndex + " " + data.Operation + " " + data.Percentage);

            document.Pages.AddPages(Data.Path("pages.tif"), 1, 2, callback);
            // Loading reports once per page at 0 %, giving the page's index in the document.
            Assert.Equal(new[] { "0 LoadImage 0", "1 LoadImage 0" }, reports);
            document.Pages.AddPage(Data.Path("arabic.png"), null);

            reports.Clear();
            document.Pages.AutoPreprocess(OcrAutoPreprocessPageCommand.Deskew, 2, 2, callback);
            // The later calls are checked only for a 100 % report on the page they covered.
            Assert.Contains("2 PreprocessImage 100", reports);

            reports.Clear();
            document.Pages[2].AutoZone(callback);
            Assert.Contains("2 AutoZone 100", reports);

            reports.Clear();
            document.Pages.Recognize(2, 2, callback);
            Assert.Contains("2 Recognize 100", reports);

            reports.Clear();
            document.Save(_started.TempFile("pdf"), DocumentFormat.Pdf, callback);
            // Saving reports ConvertImage for the first page and SaveDocument completion on the
            // last.
            Assert.Contains("0 ConvertImage 0", reports);
            Assert.Contains("2 SaveDocument 100", reports);
         }
      }

      [Fact]
      public void StopsWhenTheCallbackAborts()
      {
         using (IOcrDocument document = _started.NewDocument("arabic.png", "arabic.png"))
         {
            document.Pages.AutoZone(null);
            int calls = 0;
            // The callback sets Abort on any Recognize report; afterwards no page is recognized,
            // and exactly two reports arrive in all.
            document.Pages.Recognize(data =>
            {
               calls++;
               if (data.Operation == OcrProgressOperation.Recognize)
                  data.Status = OcrProgressStatus.Abort;
            });
            Assert.False(document.Pages[0].IsRecognized);
            Assert.False(document.Pages[1].IsRecognized);
            Assert.Equal(2, calls);
         }
      }
   }
}
