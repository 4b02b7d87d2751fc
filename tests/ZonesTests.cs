/*
 * Tests the zones of OCR pages: automatic zoning of real images, editing the zone collection by
 * hand, hit-testing points, and round trips of zone XML through files and streams. The round trips
 * work at three scopes: one page, one page number inside a shared zone file, and a whole document.
 * The Zone helper builds plain text zones with bounds in any logical unit, so each test can place
 * zones by pixel or by inch. The tests also check which inputs the zone methods reject and what
 * state the zones are left in when a call throws, is canceled or skips part of its input.
 */
using System;
using System.IO;
using Leadtools;
using Leadtools.Forms;
using Leadtools.Forms.Ocr;
using Xunit;

namespace Leadtools.Forms.Ocr.Arabic.Tests
{
   public class ZonesTests : IClassFixture<StartedEngine>
   {
      private readonly StartedEngine _started;

      public ZonesTests(StartedEngine started)
      {
         _started = started;
      }

      /// <summary>
      /// Builds a text zone whose bounds default to pixels; pass a unit to place it in inches
      /// instead.
      /// </summary>
      private static OcrZone Zone(string name, double x, double y, double width, double height, LogicalUnit unit = LogicalUnit.Pixel)
      {
         OcrZone zone = new OcrZone();
         zone.Name = name;
         zone.ZoneType = OcrZoneType.Text;
         zone.Bounds = new LogicalRectangle(x, y, width, height, unit);
         return zone;
      }

      [Fact]
      public void FindsTheParagraphsOfAPage()
      {
         // Three single-image pages, so that Pages[0], Pages[1] and Pages[2] each hold a different
         // image.
         using (IOcrDocument document = _started.NewDocument("arabic.png", "skewed.png", "speck.png"))
         {
            IOcrPage page = document.Pages[0];
            page.AutoZone(null);
            Assert.Equal(2, page.Zones.Count);
            LeadRect first = page.GetZoneBoundsInPixels(0), second = page.GetZoneBoundsInPixels(1);
            Assert.Equal(OcrZoneType.Text, page.Zones[0].ZoneType);
            // The paragraphs stand at the right, one line near the top and one further down.
            Assert.InRange(first.Left, 600, 720);
            Assert.InRange(first.Right, 1080, 1140);
            Assert.InRange(first.Top, 70, 100);
            Assert.InRange(first.Bottom, 145, 175);
            Assert.InRange(second.Top, 590, 630);
            // Auto-zoning numbers the zone ids by their position in the collection, starting at
            // zero.
            Assert.Equal(new[] { 0, 1 }, new[] { page.Zones[0].Id, page.Zones[1].Id });

            // In inches the same bounds are divided by the resolution.
            page.AutoZone(OcrZoneParser.Auto, OcrZoneFillMethod.Default, LogicalUnit.Inch, null);
            Assert.Equal(LogicalUnit.Inch, page.Zones[0].Bounds.Unit);
            // For example, a left edge of 660 pixels at 300 dpi becomes 2.2 inches, and the check
            // allows 0.01 inch either way.
            Assert.InRange(page.Zones[0].Bounds.Left, first.Left / 300.0 - 0.01, first.Left / 300.0 + 0.01);

            // A canceled auto-zone leaves the page with no zones of the page before.
            document.Pages[1].AutoZone(data => data.Status = OcrProgressStatus.Abort);
            Assert.Empty(document.Pages[1].Zones);

            // A speck that tesseract makes a block of its own (a small 3 right of the first line) joins that line's zone.
            document.Pages[2].AutoZone(null);
            Assert.Equal(2, document.Pages[2].Zones.Count);
            // The merged first zone reaches further right to take in the speck, and the page still
            // ends up with two zones.
            Assert.InRange(document.Pages[2].GetZoneBoundsInPixels(0).Right, 1185, 1195);
         }
      }

      [Fact]
      public void RefusesAnUnsupportedFillMethodBeforeTouchingTheZones()
      {
         using (IOcrDocument document = _started.NewDocument("pages.tif"))
         {
            IOcrPage page = document.Pages[0];
            page.Zones.Add(Zone("kept", 0, 0, 10, 10));
            // The Omr fill method is refused, and the hand-made zone is still the only one
            // afterwards.
            Assert.Throws<InvalidOperationException>(() => page.AutoZone(OcrZoneParser.Auto, OcrZoneFillMethod.Omr, LogicalUnit.Pixel, null));
            Assert.Equal("kept", Assert.Single(page.Zones).Name);
            // The collection-wide auto-zone refuses the Icr fill method in the same way.
            Assert.Throws<InvalidOperationException>(() => document.Pages.AutoZone(OcrZoneParser.Auto, OcrZoneFillMethod.Icr, LogicalUnit.Pixel, 0, -1, null));
         }
      }

      [Fact]
      public void EditsZonesAndFindsTheZoneUnderAPoint()
      {
         using (IOcrDocument document = _started.NewDocument("arabic.png"))
         {
            IOcrPage page = document.Pages[0];
            IOcrZoneCollection zones = page.Zones;
            zones.Add(Zone("a", 0, 0, 100, 100));
            zones.Insert(0, Zone("b", 0.5, 0.5, 1, 1, LogicalUnit.Inch));
            // Insert at index -1 appends, so c lands at the end.
            zones.Insert(-1, Zone("c", 500, 500, 10, 10));
            Assert.Equal(new[] { "b", "a", "c" }, new[] { zones[0].Name, zones[1].Name, zones[2].Name });
            Assert.Equal(new[] { 0, 1, 2 }, new[] { zones[0].Id, zones[1].Id, zones[2].Id });
            // With three zones, 4 is past the end for Insert, and the indexer at 3 does not append
            // either.
            Assert.Throws<ArgumentOutOfRangeException>(() => zones.Insert(4, Zone("d", 0, 0, 1, 1)));
            Assert.Throws<ArgumentOutOfRangeException>(() => zones[3] = Zone("d", 0, 0, 1, 1));

            // Zone b sits at 0.5 inch with a size of 1 inch; at 300 dpi that gives pixels 150 to
            // 450 on both axes.
            Assert.Equal(LeadRect.FromLTRB(150, 150, 450, 450), page.GetZoneBoundsInPixels(0));
            // One inch is 300 pixels, which falls inside b (150 to 450) but outside a (0 to 100),
            // so the result is index 0.
            Assert.Equal(0, page.HitTestZone(new LogicalPoint(1, 1, LogicalUnit.Inch)));
            // The point at 50 pixels lies only in a, which is now at index 1 because b was
            // inserted before it.
            Assert.Equal(1, page.HitTestZone(new LogicalPoint(50, 50, LogicalUnit.Pixel)));
            // No zone covers 800 pixels (c spans 500 to 510), so the result is -1.
            Assert.Equal(-1, page.HitTestZone(new LogicalPoint(800, 800, LogicalUnit.Pixel)));

            zones.RemoveAt(0);
            Assert.Equal(new[] { "a", "c" }, new[] { zones[0].Name, zones[1].Name });
            // The ids are renumbered after a removal, so c moves from id 2 to id 1.
            Assert.Equal(1, zones[1].Id);
            // Remove returns false for a zone that was never added to the collection.
            Assert.False(zones.Remove(Zone("none", 0, 0, 1, 1)));
            zones.Clear();
            Assert.Equal(-1, page.HitTestZone(new LogicalPoint(50, 50, LogicalUnit.Pixel)));
         }
      }

      [Fact]
      public void SavesAndLoadsZoneFiles()
      {
         using (IOcrDocument document = _started.NewDocument("pages.tif"))
         {
            IOcrPage page = document.Pages[0];
            OcrZone zone = Zone("title", 1, 2, 30, 40);
            zone.FillMethod = OcrZoneFillMethod.Omr;
            zone.Language = "ar";
            page.Zones.Add(zone);
            page.Zones.Add(Zone(null, 5, 6, 7, 8, LogicalUnit.Inch));

            string file = _started.TempFile("xml");
            page.SaveZones(file);
            page.Zones.Clear();
            page.LoadZones(file);
            Assert.Equal(2, page.Zones.Count);
            OcrZone loaded = page.Zones[0];
            // The name, fill method, language and pixel width all survive the save and load.
            Assert.Equal(new object[] { "title", OcrZoneFillMethod.Omr, "ar", 30.0 }, new object[] { loaded.Name, loaded.FillMethod, loaded.Language, loaded.Bounds.Width });
            Assert.Null(page.Zones[1].Name);
            // A null name stays null, and the second zone keeps its inch unit rather than being
            // turned into pixels.
            Assert.Equal(LogicalUnit.Inch, page.Zones[1].Bounds.Unit);

            MemoryStream stream = new MemoryStream();
            page.SaveZones(stream);
            stream.Position = 0;
            // Zones saved from one page can be loaded into another page through a rewound stream.
            document.Pages[1].LoadZones(stream);
            Assert.Equal(2, document.Pages[1].Zones.Count);
         }
      }

      [Fact]
      public void SavesAndLoadsTheZonesOfOnePageNumber()
      {
         using (IOcrDocument document = _started.NewDocument("pages.tif"))
         {
            IOcrPage page = document.Pages[0];
            string file = _started.TempFile("xml");
            page.Zones.Add(Zone("two", 0, 0, 2, 2));
            page.SaveZones(file, 2);
            page.Zones.Add(Zone("three", 0, 0, 3, 3));
            page.SaveZones(file, 3);
            page.Zones.RemoveAt(1);
            // Saving page 2 again replaces that page's entry in the file and leaves the entry for
            // page 3 in place.
            page.SaveZones(file, 2);

            // Page 3 was saved while the page held both zones, so loading it brings both back.
            page.LoadZones(file, 3);
            Assert.Equal(new[] { "two", "three" }, new[] { page.Zones[0].Name, page.Zones[1].Name });
            page.LoadZones(file, 2);
            Assert.Equal("two", Assert.Single(page.Zones).Name);
            // The file holds no page 5, so the load throws.
            Assert.Throws<InvalidOperationException>(() => page.LoadZones(file, 5));
            // Page numbers start at 1, so 0 is out of range for both loading and saving.
            Assert.Throws<ArgumentOutOfRangeException>(() => page.LoadZones(file, 0));
            Assert.Throws<ArgumentOutOfRangeException>(() => page.SaveZones(file, 0));

            // Loading a page number clears the page's zones first, even when the number is missing.
            Assert.Empty(page.Zones);
            page.Zones.Add(Zone("four", 0, 0, 4, 4));
            MemoryStream stream = new MemoryStream();
            // A stray byte is written ahead of the zone data, and page 5 is later saved from the
            // start of the stream.
            stream.WriteByte((byte)'x');
            page.SaveZones(stream, 4);
            stream.Position = 0;
            page.SaveZones(stream, 5);
            stream.Position = 0;
            // Page 4's zones can still be read from the rewound stream.
            document.Pages[1].LoadZones(stream, 4);
            Assert.Equal("four", Assert.Single(document.Pages[1].Zones).Name);
         }
      }

      [Fact]
      public void SavesAndLoadsTheZonesOfADocument()
      {
         using (IOcrDocument document = _started.NewDocument("pages.tif"))
         {
            document.Pages[0].Zones.Add(Zone("first", 0, 0, 1, 1));
            document.Pages[2].Zones.Add(Zone("third", 0, 0, 1, 1));
            document.Pages[2].Zones.Add(Zone("third again", 0, 0, 1, 1));
            string file = _started.TempFile("xml");
            document.SaveZones(file);
            foreach (IOcrPage page in document.Pages)
               page.Zones.Clear();

            document.LoadZones(file);
            // Each page gets back exactly its own zone count: one, none and two.
            Assert.Equal(new[] { 1, 0, 2 }, new[] { document.Pages[0].Zones.Count, document.Pages[1].Zones.Count, document.Pages[2].Zones.Count });
            Assert.Equal("third again", document.Pages[2].Zones[1].Name);

            // A page's zone file is read as the first page's zones.
            document.Pages[1].Zones.Add(Zone("second", 0, 0, 1, 1));
            document.Pages[1].SaveZones(file);
            document.LoadZones(file);
            Assert.Equal("second", Assert.Single(document.Pages[0].Zones).Name);

            MemoryStream stream = new MemoryStream();
            document.SaveZones(stream);
            stream.Position = 0;
            document.Pages[2].Zones.Clear();
            document.LoadZones(stream);
            // Reloading the document from a rewound stream restores the two zones of the third
            // page.
            Assert.Equal(2, document.Pages[2].Zones.Count);

            // From a stream: a zones element without a page number is the first page's; later
            // elements of a page read before, and page number 0, are skipped.
            string xml = "<leadtools_ocr_zones><zones><zone/></zones><zones/><zones PageNumber=\"3\"/>"
               + "<zones PageNumber=\"3\"><zone/></zones><zones PageNumber=\"0\"/></leadtools_ocr_zones>";
            document.LoadZones(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml)));
            // The third page ends with no zones because its empty element is read first and the
            // later element holding a zone is skipped.
            Assert.Equal(new[] { 1, 1, 0 }, new[] { document.Pages[0].Zones.Count, document.Pages[1].Zones.Count, document.Pages[2].Zones.Count });
         }
      }

      [Fact]
      public void ReadsTheCellsOfATableZone()
      {
         // Zone properties are stored as named Value elements; Bounds is written as x, y, width,
         // height and unit, and each cell carries its own Values list.
         string xml = "<leadtools_ocr_zones><zones><zone><Values>"
            + "<Value name=\"ZoneType\">Table</Value><Value name=\"Bounds\">0,0,100,50,Pixel</Value></Values>"
            + "<cells><cell><Values><Value name=\"CellType\">Graphic</Value><Value name=\"LeftBorderWidth\">3</Value></Values></cell>"
            + "<cell><Values><Value name=\"Bounds\">50,0,50,50,Pixel</Value></Values></cell></cells>"
            + "</zone></zones></leadtools_ocr_zones>";
         using (IOcrDocument document = _started.NewDocument("pages.tif"))
         {
            IOcrPage page = document.Pages[0];
            page.LoadZones(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml)));
            OcrZone zone = Assert.Single(page.Zones);
            Assert.Equal(OcrZoneType.Table, zone.ZoneType);
            Assert.Equal(2, zone.Cells.Length);
            // The first cell takes its type and left border width from its Values, and it has no
            // Bounds value of its own.
            Assert.Equal(OcrCellType.Graphic, zone.Cells[0].CellType);
            Assert.Equal(3, zone.Cells[0].LeftBorderWidth);
            // The second cell's Bounds string gives an X of 50.
            Assert.Equal(50, zone.Cells[1].Bounds.X);
         }
      }
   }
}
