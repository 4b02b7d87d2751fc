/*
 * Connects an OCR document to a native document writer and saves and loads OCR zones as XML. In
 * the writer callbacks, ocrData is an OcrDocumentWriterHelper, and the code answers each page and
 * zone query from that helper's OCR document: page bitmaps, recognition state, zone type codes,
 * pixel bounds and recognized words. The callbacks also turn writer phases into manual progress
 * operations and report cancellation. The XML writers build a root element that holds Zones
 * elements, each holding Zone elements whose values come from InsertNode; a Zones element may
 * carry a page-number attribute. The readers load through LoadXPathDocument and rebuild each zone
 * and its cells with ReadZone, and ReadXML maps page numbers to zone collections, clearing the
 * zones of each page it fills.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.XPath;
using System.Xml;
using System.IO;
using System.Globalization;
using Leadtools;
using Leadtools.Forms;
using Leadtools.Forms.Ocr.Common;
using Leadtools.Internal;
using Leadtools.Forms.Internal;
using Leadtools.Forms.DocumentWriters;

namespace Leadtools.Forms.Ocr.Arabic
{
	internal unsafe partial class Module1
	{
		#region Document writer callbacks

		/// <summary>
		/// Progress operations opened around the writer's phases: SaveDocumentOperation at
		/// BeginDocument and BeginSave, ConvertImageOperation at the first page's BeginPage.
		/// </summary>
		private const OcrProgressOperation SaveDocumentOperation = (OcrProgressOperation)7;
		private const OcrProgressOperation ConvertImageOperation = (OcrProgressOperation)8;
		/// <summary>
		/// A zone with this fill method is reported to the writer with code 2, whatever its zone
		/// type.
		/// </summary>
		private const OcrZoneFillMethod GraphicZoneFillMethod = (OcrZoneFillMethod)11;
		/// <summary>
		/// Number of bytes copied from the page image's bitmap handle into the writer's handle in
		/// GetPageBitmap.
		/// </summary>
		private const uint BitmapHandleSize = 216;

		/// <summary>
		/// Called by the writer at each phase. The manual operations follow the writer's order:
		/// BeginDocument opens a save operation, page 0's BeginPage opens a conversion operation,
		/// BeginSave ends the running one and opens a fresh save operation, and EndSave and
		/// EndDocument each end one. Operations not listed only reach the cancel check.
		/// </summary>
		internal static int DocumentWriterOperation(object ocrData, DOCWRTOCR_OPERATION operation, int pageIndex)
		{
			OcrDocumentWriterHelper helper = ocrData as OcrDocumentWriterHelper;
			switch (operation)
			{
				case DOCWRTOCR_OPERATION.BeginDocument:
					helper._callbackHelper.BeginManualOperation(SaveDocumentOperation, 0, 100);
					break;

				case DOCWRTOCR_OPERATION.EndDocument:
					helper._callbackHelper.EndManualOperation();
					break;

				case DOCWRTOCR_OPERATION.BeginPage:
					helper._callbackHelper.BeginPage();
					// Only the first page opens the conversion operation; later pages only report
					// their begin and end.
					if (pageIndex == 0)
						helper._callbackHelper.BeginManualOperation(ConvertImageOperation, 0, 100);
					break;

				case DOCWRTOCR_OPERATION.EndPage:
					helper._callbackHelper.EndPage();
					break;

				case DOCWRTOCR_OPERATION.BeginSave:
					// The running operation is ended first, so saving is reported as its own 0 to
					// 100 range.
					helper._callbackHelper.EndManualOperation();
					helper._callbackHelper.BeginManualOperation(SaveDocumentOperation, 0, 100);
					break;

				case DOCWRTOCR_OPERATION.EndSave:
					helper._callbackHelper.EndManualOperation();
					break;
			}

			// Cancellation is checked after every operation, so the writer gets -100 once the
			// helper is canceled and 1 otherwise.
			if (helper._callbackHelper.IsCanceled)
				return -100;
			return 1;
		}

		/// <summary>
		/// Fills the writer's bitmap handle for a zero-based page with a byte copy of the handle of
		/// the page's current image, so both handles refer to the same bitmap data.
		/// </summary>
		internal static void GetPageBitmap(object ocrData, void* userData, uint pageIndex, _BITMAPHANDLE* bitmapHandle)
		{
			RasterImage image = (ocrData as OcrDocumentWriterHelper)._ocrDocument.Pages[(int)pageIndex].GetRasterImage(OcrPageType.Current);
			_BITMAPHANDLE* source = ToBitmapHandle(image.CurrentBitmapHandle);
			LtSystemExports.L_MemoryCopy(bitmapHandle, source, BitmapHandleSize);
			// This is set after the copy so that disposing the image leaves in place the data that
			// the writer's copied handle still points at.
			image.NoFreeDataOnDispose = true;
		}

		/// <summary>
		/// The page properties are treated as an int array. Only the first slot is written, 1 for a
		/// recognized page and 0 otherwise; other fields keep whatever the caller put there.
		/// </summary>
		internal static void GetPageProperties(object ocrData, void* userData, uint pageIndex, _DOCWRTOCR_PAGE_PROPS* props)
		{
			IOcrPage page = (ocrData as OcrDocumentWriterHelper)._ocrDocument.Pages[(int)pageIndex];
			int* values = (int*)props;
			values[0] = page.IsRecognized ? 1 : 0;
		}

		internal static uint GetZoneCount(object ocrData, void* userData, uint pageIndex)
		{
			// The page index is zero-based and is cast to int before indexing.
			return (uint)(ocrData as OcrDocumentWriterHelper)._ocrDocument.Pages[(int)pageIndex].Zones.Count;
		}

		/// <summary>
		/// Writes seven ints into the zone properties: a type code in slot 0, the pixel bounds as
		/// left, top, right and bottom in slots 1 to 4, and zeros in slots 5 and 6.
		/// </summary>
		internal static void GetZoneProperties(object ocrData, void* userData, uint pageIndex, uint zoneIndex, _DOCWRTOCR_ZONE_PROPS* props)
		{
			IOcrPage page = (ocrData as OcrDocumentWriterHelper)._ocrDocument.Pages[(int)pageIndex];
			OcrZone zone = page.Zones[(int)zoneIndex];
			int* values = (int*)props;

			// The fill-method test comes first, so a zone with that fill method gets code 2 even
			// when its type would map to another code.
			if (zone.FillMethod == GraphicZoneFillMethod)
			{
				values[0] = 2;
			}
			else
			{
				// Zone types are matched by their integer values: 1 gives code 1; 2, 8 and 9 give
				// 2; 11 gives 3; 12 gives 4; every other type gives 0.
				switch ((int)zone.ZoneType)
				{
					case 1:
						values[0] = 1;
						break;

					case 2:
					case 8:
					case 9:
						values[0] = 2;
						break;

					case 11:
						values[0] = 3;
						break;

					case 12:
						values[0] = 4;
						break;

					default:
						values[0] = 0;
						break;
				}
			}

			// Bounds go from logical units to pixels at the page's own resolution, and right and
			// bottom are built from the edges. For example, a zone at X 10 with width 100 gives
			// left 10 and right 110.
			LogicalRectangle logicalBounds = zone.Bounds;
			LeadRect bounds = logicalBounds.ToRectangle(page.DpiX, page.DpiY);
			values[1] = bounds.X;
			values[2] = bounds.Y;
			values[3] = bounds.X + bounds.Width;
			values[4] = bounds.Y + bounds.Height;
			values[5] = 0;
			values[6] = 0;
		}

		/// <summary>
		/// Adds one DocumentWord to the writer's list for each word that GetWords yields for the
		/// zone, in that order; a zone with no stored characters adds nothing.
		/// </summary>
		internal static void GetZoneWords(object ocrData, uint pageIndex, uint zoneIndex, IList<DocumentWord> words)
		{
			// The writer asks only for the zones of recognized pages, so the stored characters exist.
			IOcrPage page = (ocrData as OcrDocumentWriterHelper)._ocrDocument.Pages[(int)pageIndex];
			// The page is cast to OcrPage to reach its stored characters, so the document's pages
			// must be OcrPage instances.
			IOcrZoneCharacters zoneCharacters = ((OcrPage)page).PageCharacters.FindZoneCharacters((int)zoneIndex);
			if (zoneCharacters == null)
				return;

			// Word bounds are handed over in pixels, with the font size of the word's first character.
			foreach (OcrWord word in zoneCharacters.GetWords(page.DpiX, page.DpiY, LogicalUnit.Pixel))
			{
				DocumentWord documentWord = new DocumentWord();
				documentWord.Text = word.Value;
				// GetWords already returned pixel units; ToRectangle with the page resolution
				// turns them into the LeadRect the writer takes.
				documentWord.Bounds = word.Bounds.ToRectangle(page.DpiX, page.DpiY);
				documentWord.FontSize = zoneCharacters[word.FirstCharacterIndex].FontSize;
				words.Add(documentWord);
			}
		}

		/// <summary>
		/// Reinterprets the raw handle pointer as a bitmap handle; nothing is copied.
		/// </summary>
		internal static _BITMAPHANDLE* ToBitmapHandle(IntPtr ptr)
		{
			return (_BITMAPHANDLE*)ptr.ToPointer();
		}

		/// <summary>
		/// Copies count bytes from src over dest with the native memory copy, as GetPageBitmap does
		/// with BitmapHandleSize.
		/// </summary>
		internal static void CopyBitmapHandle(_BITMAPHANDLE* dest, _BITMAPHANDLE* src, uint count)
		{
			LtSystemExports.L_MemoryCopy(dest, src, count);
		}

		#endregion

		#region XML Zones

		// Write
		internal static void WriteXML(string fileName, Stream stream, IOcrZoneCollection zones)
		{
			// The whole document is built in memory before the target is touched. It has a single
			// Zones element with no page-number attribute, and ReadXML reads such an element as
			// the first page's zones.
			XmlDocument document = CreateDocumentZones(zones);

			XmlTextWriter writer = CreateXmlWriter(fileName, stream);
			try
			{
				document.WriteTo(writer);
			}
			finally
			{
				// The writer is flushed in every case so buffered text reaches the target. Only a
				// writer opened on a file name is closed, because closing an XmlTextWriter also
				// closes its stream, and the caller's stream must stay open.
				writer.Flush();
				if (fileName != null)
					writer.Close();
			}
		}

		// Write for a single page
		internal static void WriteXML(string fileName, Stream stream, IOcrZoneCollection zones, int pageNumber)
		{
			// Loads the existing file first so the Zones elements of other pages survive; the null
			// resolver keeps Load from fetching external resources.
			XmlDocument document = new XmlDocument();
			document.XmlResolver = null;
			try
			{
				if (fileName != null)
				   document.Load(fileName);
				else
				   document.Load(stream);
			}
			catch(Exception)
			{
				// A failed load, such as a missing file or an empty stream, is handled by writing
				// the document out with a bare root element and loading it back, so the code below
				// can find the root.
				if (document.DocumentElement == null)
				   CreateRootElement(document, MyConstants._rootXmlName);

				// A stream is rewritten from its start, so nothing it held before stays before the root.
				if (fileName == null)
				   stream.SetLength(0);
				XmlTextWriter writer = CreateXmlWriter(fileName, stream);
				try
				{
				   document.WriteTo(writer);
				}
				finally
				{
				   writer.Flush();
				   if (fileName != null)
					  writer.Close();
				}

				if (fileName != null)
				   document.Load(fileName);
				else
				{
				   // The stream was just written, so it is rewound before the new document is read
				   // back.
				   stream.Position = 0;
				   document.Load(stream);
				}
			}

			// Finds this page's Zones element by its page-number attribute; with pageNumber 3 it
			// selects the root's Zones child whose attribute equals 3, and only the first match is
			// taken.
			XmlNode node = document.SelectSingleNode(string.Format(CultureInfo.InvariantCulture, "{0}/{1}[@{2}='{3}']", 
				MyConstants._rootXmlName, MyConstants._zonesXmlName, MyConstants._pageNumberXmlName, pageNumber));

			// A new element always replaces the page's old one, so zones that were stored for this
			// page but are absent from zones are dropped.
			XmlElement zonesRootElement = document.CreateElement(MyConstants._zonesXmlName);

			XmlAttribute pageAttribute = document.CreateAttribute(MyConstants._pageNumberXmlName, document.NamespaceURI);
			pageAttribute.Value = pageNumber.ToString();
			zonesRootElement.Attributes.Append(pageAttribute);
			
			if (node != null)
			{
				// Inserting the new element after the old one before removing the old one keeps
				// the page's Zones element at the same place among its siblings.
				node.ParentNode.InsertAfter(zonesRootElement, node);
				node.ParentNode.RemoveChild(node);
			}
			else
			{
				// When the page has no element yet, the new one goes at the end of the root.
				document.SelectSingleNode(MyConstants._rootXmlName).AppendChild(zonesRootElement);
			}

			// A null or empty collection still leaves an empty Zones element for the page.
			if (zones != null && zones.Count > 0)
			{
				foreach (OcrZone zone in zones)
				{
					XmlElement element = document.CreateElement(MyConstants._zoneXmlName);
					InsertNode(zones, zone, document, element);
					zonesRootElement.AppendChild(element);
				}
			}

			// The whole document is saved, so zones already stored for other pages are kept. A
			// stream is rewritten from its start.
			if (fileName != null)
				document.Save(fileName);
			else
			{
				stream.SetLength(0);
				document.Save(stream);
			}
		}

		/// <summary>
		/// Writes all pages at once: one Zones element per page, numbered from 1 in collection
		/// order, in the same shape the single-page overload uses. Writer flushing and closing
		/// follow the same rule as the zones overload.
		/// </summary>
		internal static void WriteXML(string fileName, Stream stream, IOcrPageCollection pages)
		{
			XmlDocument document = CreateDocumentPages(pages);

			XmlTextWriter writer = CreateXmlWriter(fileName, stream);
			try
			{
				document.WriteTo(writer);
			}
			finally
			{
				writer.Flush();
				if (fileName != null)
					writer.Close();
			}
		}

		internal static Dictionary<int, IOcrZoneCollection> ReadXML(string fileName, Stream stream, OcrDocument ocrDocument)
		{
			// The stream position is noted before loading, because an unnumbered Zones element
			// makes ReadZones read the stream a second time from here.
			long streamStart = stream != null && stream.CanSeek ? stream.Position : 0;
			XPathDocument document = LoadXPathDocument(fileName, stream);

			XPathNavigator navigatorDocument = document.CreateNavigator();

			Dictionary<int, IOcrZoneCollection> dictionary = new Dictionary<int, IOcrZoneCollection>();
			
			int pageNumber;
			List<OcrZoneCell> cellsList;

			XPathNodeIterator zonesIterator = navigatorDocument.Select(string.Format(CultureInfo.InvariantCulture, "{0}/{1}", MyConstants._rootXmlName, MyConstants._zonesXmlName));
			
			if (zonesIterator.MoveNext())
			{
				
				do
				{
					XPathNavigator zonesResultElement = zonesIterator.Current;

					string pageNumberValue = zonesResultElement.GetAttribute(MyConstants._pageNumberXmlName, zonesResultElement.NamespaceURI);
					// A numbered element is used only when its page number is between 1 and the
					// page count and has not been seen before. In a 3-page document, numbers 0 and
					// 4 are skipped, and so is a second element for page 2.
					if (pageNumberValue != null && int.TryParse(pageNumberValue, out pageNumber))
					{
						// It belong's to some page, written with WriteXML
						if (pageNumber >= 1 && pageNumber <= ocrDocument.Pages.Count && !dictionary.ContainsKey(pageNumber))
						{
							// Clear the page first						
							OcrPage page = ocrDocument.Pages[pageNumber - 1] as OcrPage;
							// The page's current zones are cleared; the zones read go into a new
							// collection in the returned dictionary, not back onto the page.
							page.Zones.Clear();
							IOcrZoneCollection zones = new OcrZoneCollection(page);

							XPathNodeIterator iterator = zonesResultElement.Select(string.Format(CultureInfo.InvariantCulture, "{0}", MyConstants._zoneXmlName));
							if (iterator.MoveNext())
							{
								do
								{
									XPathNavigator navigator = iterator.Current;

									cellsList = new List<OcrZoneCell>();
									OcrZone zone = ReadZone(navigator, cellsList);

									// ReadZone always gets a list, but Cells is set only when at
									// least one cell was read; otherwise Cells stays as OcrZone
									// set it.
									if (cellsList != null && cellsList.Count > 0)
										zone.Cells = cellsList.ToArray();
									
									zones.Add(zone);
								}
								while (iterator.MoveNext());
							}
							
							dictionary.Add(pageNumber, zones);
						}
					}
					else if (!dictionary.ContainsKey(1))
					{
						// It belong's to the first page only, written with WriteXML(fileName, stream, zones)
						OcrPage page = ocrDocument.Pages[0] as OcrPage;
						// An element whose page number is missing or does not parse counts as page
						// 1, but only while page 1 is not in the dictionary, so a page 1 filled
						// earlier takes priority.
						page.Zones.Clear();

						// ReadZones loads the source again and takes the zones of the file's first
						// Zones element, so a stream is set back to where this read began.
						if (stream != null)
							stream.Position = streamStart;
						IOcrZoneCollection zones = ReadZones(page, fileName, stream);
						if (zones != null)
							dictionary.Add(1, zones);
					}
				}
				while (zonesIterator.MoveNext());
					
			}
			
			return dictionary;
		}

		// Read
		internal static IOcrZoneCollection ReadZones(OcrPage page, string fileName, Stream stream)
		{
			// Reads only the first Zones element under the root, whatever its page-number
			// attribute. When there is none, it returns an empty collection bound to page.
			XPathDocument document = LoadXPathDocument(fileName, stream);

			XPathNavigator navigatorDocument = document.CreateNavigator();

			IOcrZoneCollection items = new OcrZoneCollection(page);
			
			List<OcrZoneCell> cellsList;

			XPathNodeIterator zonesIterator = navigatorDocument.Select(string.Format(CultureInfo.InvariantCulture, "{0}/{1}", MyConstants._rootXmlName, MyConstants._zonesXmlName));
			if (zonesIterator.MoveNext())
			{
				XPathNavigator zonesResultElement = zonesIterator.Current;
				
				XPathNodeIterator iterator = zonesResultElement.Select(string.Format(CultureInfo.InvariantCulture, "{0}", MyConstants._zoneXmlName));
				if (iterator.MoveNext())
				{
					do
					{
						XPathNavigator navigator = iterator.Current;

						cellsList = new List<OcrZoneCell>();
						OcrZone zone = ReadZone(navigator, cellsList);

						if (cellsList != null && cellsList.Count > 0)
							zone.Cells = cellsList.ToArray();
						
						items.Add(zone);

					}
					while (iterator.MoveNext());

				}
				
			}
			
			return items;
		}

		// Read Zones for a page
		internal static IOcrZoneCollection ReadZones(OcrPage page, string fileName, Stream stream, int pageNumber)
		{
			// Returns the zones of the first Zones element whose page-number attribute parses to
			// pageNumber; later elements for the same page are ignored, and no match gives an
			// empty collection.
			XPathDocument document = LoadXPathDocument(fileName, stream);

			XPathNavigator navigatorDocument = document.CreateNavigator();

			IOcrZoneCollection items = new OcrZoneCollection(page);
			
			List<OcrZoneCell> cellsList;
			
			XPathNodeIterator zonesIterator = navigatorDocument.Select(string.Format(CultureInfo.InvariantCulture, "{0}/{1}", MyConstants._rootXmlName, MyConstants._zonesXmlName));
			if (zonesIterator.MoveNext())
			{
				do
				{
					// Looking for pageNumber
					XPathNavigator zonesResultElement = zonesIterator.Current;

					string pageNumberValue = zonesResultElement.GetAttribute(MyConstants._pageNumberXmlName, zonesResultElement.NamespaceURI);
					if (pageNumberValue != null)
					{
						int xmlPageNumber;
						// An element whose value does not parse, or parses to another page, is
						// passed over.
						if (int.TryParse(pageNumberValue, out xmlPageNumber) && xmlPageNumber == pageNumber)
						{
							XPathNodeIterator iterator = zonesResultElement.Select(string.Format(CultureInfo.InvariantCulture, "{0}", MyConstants._zoneXmlName));
							
							if (iterator.MoveNext())
							{
								do
								{
									XPathNavigator navigator = iterator.Current;

									cellsList = new List<OcrZoneCell>();
									OcrZone zone = ReadZone(navigator, cellsList);

									if (cellsList != null && cellsList.Count > 0)
										zone.Cells = cellsList.ToArray();
									
									items.Add(zone);
							
								}
								while (iterator.MoveNext());

							}
							
							return items;
						}

					}
				}
				while (zonesIterator.MoveNext());
				
			}
			
			return items;
		}

		/// <summary>
		/// Reads a zone element as InsertNode writes it, and the cells of its cells element (or
		/// the older Cells element) into cellsList.
		/// </summary>
		internal static OcrZone ReadZone(XPathNavigator navigator, List<OcrZoneCell> cellsList)
		{
			OcrZone zone = new OcrZone();
			// Each value is matched by its key. Unknown keys are ignored, and a missing key leaves
			// the property as a new OcrZone sets it.
			foreach (KeyValuePair<string, string> pair in XmlHelper.ReadValues(navigator, MyConstants._valuesName, MyConstants._valueName))
			{
				if (pair.Key == MyConstants._idName)
					zone.Id = StringHelper.ToInt32(pair.Value);
				else if (pair.Key == MyConstants._nameName)
					zone.Name = StringHelper.ToString(pair.Value);
				else if (pair.Key == MyConstants._selectedName)
					zone.Selected = StringHelper.ToBoolean(pair.Value);
				else if (pair.Key == MyConstants._boundsName)
					zone.Bounds = StringHelper.ToLogicalRectangle(pair.Value);
				else if (pair.Key == MyConstants._zoneTypeName)
					zone.ZoneType = StringHelper.ToEnum<OcrZoneType>(pair.Value);
				else if (pair.Key == MyConstants._fillMethodName)
					zone.FillMethod = StringHelper.ToEnum<OcrZoneFillMethod>(pair.Value);
				else if (pair.Key == MyConstants._recognitionModuleName)
					zone.RecognitionModule = StringHelper.ToEnum<OcrZoneRecognitionModule>(pair.Value);
				else if (pair.Key == MyConstants._characterFiltersName)
					zone.CharacterFilters = StringHelper.ToEnum<OcrZoneCharacterFilters>(pair.Value);
				else if (pair.Key == MyConstants._language)
					zone.Language = StringHelper.ToString(pair.Value);
				else if (pair.Key == MyConstants._recognitionOptionsName)
					zone.RecognitionOptions = StringHelper.ToEnum<OcrZoneRecognitionOptions>(pair.Value);
				else if (pair.Key == MyConstants._afterRecognitionNotesName)
					zone.AfterRecognitionNotes = StringHelper.ToEnum<OcrZoneAfterRecognitionNotes>(pair.Value);
				else if (pair.Key == MyConstants._omrStateName)
					zone.OmrState = StringHelper.ToEnum<OcrOmrZoneState>(pair.Value);
				else if (pair.Key == MyConstants._omrConfidenceName)
					zone.OmrConfidence = StringHelper.ToInt32(pair.Value);
			}

			// The union selects the cell children of either cells element name, in document order,
			// so files written with either name yield their cells.
			XPathNodeIterator cells = navigator.Select(string.Format(CultureInfo.InvariantCulture, "{0}/{2} | {1}/{2}", MyConstants._cellsXmlName, MyConstants._cellsXmlNameOld, MyConstants._cellXmlName));
			while (cells.MoveNext())
			{
				OcrZoneCell cell = new OcrZoneCell();
				foreach (KeyValuePair<string, string> pair in XmlHelper.ReadValues(cells.Current, MyConstants._valuesName, MyConstants._valueName))
				{
					if (pair.Key == MyConstants._cellTypeName)
						cell.CellType = StringHelper.ToEnum<OcrCellType>(pair.Value);
					else if (pair.Key == MyConstants._boundsName)
						cell.Bounds = StringHelper.ToLogicalRectangle(pair.Value);
					else if (pair.Key == MyConstants._leftBorderStyleName)
						cell.LeftBorderStyle = StringHelper.ToEnum<OcrCellBorderLineStyle>(pair.Value);
					else if (pair.Key == MyConstants._topBorderStyleName)
						cell.TopBorderStyle = StringHelper.ToEnum<OcrCellBorderLineStyle>(pair.Value);
					else if (pair.Key == MyConstants._rightBorderStyleName)
						cell.RightBorderStyle = StringHelper.ToEnum<OcrCellBorderLineStyle>(pair.Value);
					else if (pair.Key == MyConstants._bottomBorderStyleName)
						cell.BottomBorderStyle = StringHelper.ToEnum<OcrCellBorderLineStyle>(pair.Value);
					else if (pair.Key == MyConstants._leftBorderWidthName)
						cell.LeftBorderWidth = StringHelper.ToInt32(pair.Value);
					else if (pair.Key == MyConstants._topBorderWidthName)
						cell.TopBorderWidth = StringHelper.ToInt32(pair.Value);
					else if (pair.Key == MyConstants._rightBorderWidthName)
						cell.RightBorderWidth = StringHelper.ToInt32(pair.Value);
					else if (pair.Key == MyConstants._bottomBorderWidthName)
						cell.BottomBorderWidth = StringHelper.ToInt32(pair.Value);
					else if (pair.Key == MyConstants._backgroundColorName)
						cell.BackgroundColor = StringHelper.ToInt32(pair.Value);
					else if (pair.Key == MyConstants._leftBorderColorName)
						cell.LeftBorderColor = StringHelper.ToInt32(pair.Value);
					else if (pair.Key == MyConstants._topBorderColorName)
						cell.TopBorderColor = StringHelper.ToInt32(pair.Value);
					else if (pair.Key == MyConstants._rightBorderColorName)
						cell.RightBorderColor = StringHelper.ToInt32(pair.Value);
					else if (pair.Key == MyConstants._bottomBorderColorName)
						cell.BottomBorderColor = StringHelper.ToInt32(pair.Value);
				}
				// Every selected cell is added, even one that has none of the known values.
				cellsList.Add(cell);
			}
			return zone;
		}

		// Helpers
		private static XPathDocument LoadXPathDocument(string fileName, Stream stream)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			// DTDs are ignored and no resolver is set, so loading fetches no external resources.
			settings.DtdProcessing = DtdProcessing.Ignore;
			settings.XmlResolver = null;

			// The XPathDocument reads all of its input while it is being built, so the reader can
			// be disposed on return. A file name takes priority over the stream, and a reader over
			// a stream leaves that stream open by default.
			if (fileName != null)
			{
				using (XmlReader reader = XmlReader.Create(fileName, settings))
					return new XPathDocument(reader);
			}

			using (XmlReader reader = XmlReader.Create(stream, settings))
				return new XPathDocument(reader);
		}

		/// <summary>
		/// Writes UTF-16 text to match the encoding named in the declaration, which is written
		/// before the writer is returned; output is indented three characters per level.
		/// </summary>
		internal static XmlTextWriter CreateXmlWriter(string fileName, Stream stream)
		{
			XmlTextWriter writer;
			if (fileName != null)
				writer = new XmlTextWriter(fileName, Encoding.Unicode);
			else
				writer = new XmlTextWriter(stream, Encoding.Unicode);
			writer.Indentation = 3;
			writer.Formatting = Formatting.Indented;
			writer.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-16\" standalone=\"yes\"");

			return writer;
		}

		internal static void SetAttribute(XmlDocument document, XmlElement element, string name, string value)
		{
			// Used to add the page-number attribute to each page's Zones element.
			element.Attributes.Append(XmlHelper.CreateAttribute(document, name, value));
		}

		internal static XmlElement CreateRootElement(XmlDocument document, string rootName)
		{
			// Appends the element as the document element, so the document must not already have
			// one.
			XmlElement rootElement = document.CreateElement(rootName);
			document.AppendChild(rootElement);
			return rootElement;
		}

		internal static XmlDocument CreateDocumentZones(IOcrZoneCollection zones)
		{
			// Builds the root and a single Zones element with no page-number attribute, holding
			// one Zone element per zone in collection order.
			XmlDocument document = new XmlDocument();

			string rootName = MyConstants._rootXmlName;

			XmlElement rootElement = document.CreateElement(rootName);
			document.AppendChild(rootElement);

			XmlElement zonesRootElement = document.CreateElement(MyConstants._zonesXmlName);
			rootElement.AppendChild(zonesRootElement);

			if (zones != null && zones.Count > 0)
			{
				foreach (OcrZone zone in zones)
				{
					XmlElement element = document.CreateElement(MyConstants._zoneXmlName);
					InsertNode(zones, zone, document, element);
					zonesRootElement.AppendChild(element);
				}
			}

			return document;
		}

		internal static XmlDocument CreateDocumentPages(IOcrPageCollection pages)
		{
			XmlDocument document = new XmlDocument();

			string rootName = MyConstants._rootXmlName;

			XmlElement rootElement = document.CreateElement(rootName);
			document.AppendChild(rootElement);

			XmlElement rootNode = rootElement;

			// Page numbers start at 1 and go up for every page, including pages without zones, so
			// each number matches the page's position in the collection.
			int pageNumber = 1;
			foreach (IOcrPage page in pages)
			{
				// Replicate the XPath structure used in the WriteXML overload for single page
				// Use "Zones" as tag name as well.
				XmlElement zonesRootElement = document.CreateElement(MyConstants._zonesXmlName);

				SetAttribute(document, zonesRootElement, MyConstants._pageNumberXmlName, (pageNumber++).ToString());
				rootNode.AppendChild(zonesRootElement);

				IOcrZoneCollection zones = page.Zones;
				if (zones != null && zones.Count > 0)
				{
					foreach (OcrZone zone in zones)
					{
						XmlElement element = document.CreateElement(MyConstants._zoneXmlName);
						InsertNode(zones, zone, document, element);
						zonesRootElement.AppendChild(element);
					}
				}
			}
			
			return document;
		}

		internal static void InsertNode(IOcrZoneCollection zones, OcrZone zone, XmlDocument document, XmlElement element)
		{
			// Writes the zone's properties as value elements keyed by name under one Values
			// element, using the keys that ReadZone reads back. Each value goes through a
			// StringHelper conversion, so the matching conversions in ReadZone must stay in step
			// with these.
			XmlElement subElementValues = document.CreateElement(MyConstants._valuesName);
	
			subElementValues.AppendChild(XmlHelper.CreateValueElement(document, MyConstants._valueName, MyConstants._idName, StringHelper.FromInt32(zone.Id)));
			subElementValues.AppendChild(XmlHelper.CreateValueElement(document, MyConstants._valueName, MyConstants._nameName, StringHelper.FromString(zone.Name)));
			subElementValues.AppendChild(XmlHelper.CreateValueElement(document, MyConstants._valueName, MyConstants._selectedName, StringHelper.FromBoolean(zone.Selected)));

			LogicalRectangle bounds = zone.Bounds;
			subElementValues.AppendChild(XmlHelper.CreateValueElement(document, MyConstants._valueName, MyConstants._boundsName, StringHelper.FromLogicalRectangle(bounds)));
		
			subElementValues.AppendChild(XmlHelper.CreateValueElement(document, MyConstants._valueName, MyConstants._zoneTypeName, StringHelper.FromEnum(zone.ZoneType)));
			subElementValues.AppendChild(XmlHelper.CreateValueElement(document, MyConstants._valueName, MyConstants._fillMethodName, StringHelper.FromEnum(zone.FillMethod)));
			subElementValues.AppendChild(XmlHelper.CreateValueElement(document, MyConstants._valueName, MyConstants._recognitionModuleName, StringHelper.FromEnum(zone.RecognitionModule)));
			subElementValues.AppendChild(XmlHelper.CreateValueElement(document, MyConstants._valueName, MyConstants._characterFiltersName, StringHelper.FromEnum(zone.CharacterFilters)));
			subElementValues.AppendChild(XmlHelper.CreateValueElement(document, MyConstants._valueName, MyConstants._language, StringHelper.FromString(zone.Language)));
			subElementValues.AppendChild(XmlHelper.CreateValueElement(document, MyConstants._valueName, MyConstants._recognitionOptionsName, StringHelper.FromEnum(zone.RecognitionOptions)));
			subElementValues.AppendChild(XmlHelper.CreateValueElement(document, MyConstants._valueName, MyConstants._afterRecognitionNotesName, StringHelper.FromEnum(zone.AfterRecognitionNotes)));
			subElementValues.AppendChild(XmlHelper.CreateValueElement(document, MyConstants._valueName, MyConstants._omrStateName, StringHelper.FromEnum(zone.OmrState)));
			subElementValues.AppendChild(XmlHelper.CreateValueElement(document, MyConstants._valueName, MyConstants._omrConfidenceName, StringHelper.FromInt32(zone.OmrConfidence)));

			element.AppendChild(subElementValues);
		}
		#endregion
	}
}
