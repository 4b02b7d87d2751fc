/*
 * Turns a recognized OCR document into XML and returns it as a string or writes it to a file or
 * stream. Save builds the whole tree first through CreateTheDocument, which adds one page element
 * per page through AddPageXml. AddPageXml reads each page's recognized characters and walks the
 * zones in index order. Zones with recognized characters go through AddTextZone, and the zones
 * between them go through AddGraphicZones, so the zone elements come out in the page's zone order.
 * AddTextZone splits the words into paragraph, line, word and, if asked, character elements.
 * AddBoundsAttribute writes every rectangle.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace Leadtools.Forms.Ocr.Common
{
   internal sealed class OcrXmlOutputHelper
   {
      internal IOcrDocument _ocrDocument;
      
      public OcrXmlOutputHelper()
      {
         _ocrDocument = null;
      }

      /// <summary>
      /// Returns the XML text only when both fileName and stream are null; in every other case it
      /// writes to the target and returns null. When both are given, fileName wins and the stream
      /// is ignored. The full tree is built before any output is opened, so a failure while
      /// building leaves the target untouched.
      /// </summary>
      public string Save(IOcrDocument ocrDocument, string fileName, System.IO.Stream stream, OcrXmlOutputOptions options)
      {
         XmlDocument xmlDocument = CreateTheDocument(ocrDocument, options);
         string xml = null;

         if (string.Equals(fileName, null) && stream == null)
         {
            // The StringBuilder path writes without indentation, unlike the file and stream path
            // below.
            StringBuilder stringBuilder = new StringBuilder();
            using(XmlWriter writer = XmlWriter.Create(stringBuilder))
            {
               writer.WriteProcessingInstruction("xml", @"version=""1.0"" encoding=""UTF-16"" standalone=""yes""");
               xmlDocument.WriteTo(writer);
               writer.Flush();
            }
            xml = stringBuilder.ToString();
         }
         else
         {
            XmlTextWriter xmlWriter = null;
            try
            {
               // A non-null fileName takes priority over the stream, so a caller cannot send to
               // both at once.
               if (fileName != null)
               {
                  xmlWriter = new XmlTextWriter(fileName, System.Text.Encoding.Unicode);
               }
               else
               {
                  // Create an XML writer for an output stream.
                  xmlWriter = new XmlTextWriter(stream, System.Text.Encoding.Unicode);
               }

               xmlWriter.Formatting = Formatting.Indented;
               xmlWriter.Indentation = 2;

               // Write the document's processing instruction.
               xmlWriter.WriteProcessingInstruction("xml", @"version=""1.0"" encoding=""UTF-16"" standalone=""yes""");

               // Write the document to the output stream.
               xmlDocument.WriteTo(xmlWriter);

               // The stream is flushed before the writer is closed in the finally block, so
               // buffered output reaches the caller's stream.
               if (stream != null)
                  xmlWriter.Flush();
            }
            finally
            {
               if (xmlWriter != null)
                  xmlWriter.Close();
            }
         }

         return xml;
      }

      /// <summary>
      /// Pages are added in the order the document's Pages collection lists them, all under a
      /// single root element.
      /// </summary>
      private XmlDocument CreateTheDocument(IOcrDocument ocrDocument, OcrXmlOutputOptions options)
      {
         string pagesString = "pages";

         // Create an XML document.
         XmlDocument xmlDocument = new XmlDocument();

         XmlElement pages = xmlDocument.CreateElement(pagesString);
         xmlDocument.AppendChild(pages);
         XmlElement pagesElement = pages;

         // Add the page elements.
         foreach (IOcrPage page in ocrDocument.Pages)
             AddPageXml(xmlDocument, pagesElement, page, options);

         return xmlDocument;
      }

      /// <summary>
      /// Writes one page element with its resolution and size attributes, then the zone elements.
      /// If the page is not recognized, recognized stays null and the page element gets attributes
      /// but no zones at all, not even graphic ones.
      /// </summary>
      private static void AddPageXml(XmlDocument doc, XmlElement pagesElement, IOcrPage ocrPage, OcrXmlOutputOptions options)
      {
         // Create and add a page element.
         XmlElement pageElement = doc.CreateElement("page");
         if (pagesElement != null)
            pagesElement.AppendChild(pageElement);
         else
            doc.AppendChild(pageElement);

         string resolution;
         int xResolution = ocrPage.DpiX;
         int yResolution = ocrPage.DpiY;

         IOcrPageCharacters recognized = null;
         // The space-as-valid-character setting is turned off only while the characters are
         // fetched and then put back. The finally block restores it even if
         // GetRecognizedCharacters throws. Both steps are skipped when the engine does not support
         // the setting name, and in that case the saved value of false is never used.
         if (ocrPage.IsRecognized)
         {
            bool oldIsSpaceValidCharacter = false;
            string isSpaceValidCharacterName = "Recognition.SpaceIsValidCharacter";
            IOcrSettingManager settingManager = ocrPage.Document.Engine.SettingManager;
            if (settingManager.IsSettingNameSupported(isSpaceValidCharacterName))
            {
               oldIsSpaceValidCharacter = settingManager.GetBooleanValue(isSpaceValidCharacterName);
               // Turn off space valid character.
               settingManager.SetBooleanValue(isSpaceValidCharacterName, false);
            }

            try
            {
               recognized = ocrPage.GetRecognizedCharacters();
            }
            finally
            {
               if (settingManager.IsSettingNameSupported(isSpaceValidCharacterName))
                  settingManager.SetBooleanValue(isSpaceValidCharacterName, oldIsSpaceValidCharacter);
            }
         }

         // lastZoneIndex is the first zone index not yet written, so zones below it are already in
         // the output.
         int lastZoneIndex = 0;

         resolution = xResolution.ToString();
         pageElement.Attributes.Append(Leadtools.Forms.Internal.XmlHelper.CreateAttribute(doc, "horizontal_resolution", resolution));
         resolution = xResolution.ToString();
         pageElement.Attributes.Append(Leadtools.Forms.Internal.XmlHelper.CreateAttribute(doc, "horizontal_resolution", resolution));
         resolution = yResolution.ToString();
         pageElement.Attributes.Append(Leadtools.Forms.Internal.XmlHelper.CreateAttribute(doc, "vertical_resolution", resolution));
         resolution = ocrPage.Width.ToString();
         pageElement.Attributes.Append(Leadtools.Forms.Internal.XmlHelper.CreateAttribute(doc, "width", resolution));
         resolution = ocrPage.Height.ToString();
         pageElement.Attributes.Append(Leadtools.Forms.Internal.XmlHelper.CreateAttribute(doc, "height", resolution));

         // Zones with recognized characters are written in between runs of graphic zones. For
         // example, with five zones where only zones 1 and 3 have characters: zone 0 is written as
         // graphic, then zone 1 as text (lastZoneIndex becomes 2), zone 2 as graphic, zone 3 as
         // text (lastZoneIndex becomes 4), and the check after the loop writes zone 4 as graphic.
         // This relies on the entries coming in rising ZoneIndex order.
         if (recognized != null)
         {
            // Get zone characters.
            foreach (IOcrZoneCharacters zoneCharacters in recognized)
            {
               // Create graphic zones if any. 
               if (zoneCharacters.ZoneIndex > lastZoneIndex)
               {
                  AddGraphicZones(doc, pageElement, ocrPage, xResolution, yResolution, lastZoneIndex, zoneCharacters.ZoneIndex - 1);
               }

               AddTextZone(doc, pageElement, ocrPage, zoneCharacters, xResolution, yResolution, options);
               lastZoneIndex = zoneCharacters.ZoneIndex + 1;
            }

            // Get the last graphic zones.
            if (lastZoneIndex < ocrPage.Zones.Count)
            {
               // This writes any zones after the last one that had recognized characters, up to
               // the final index, Count - 1.
               AddGraphicZones(doc, pageElement, ocrPage, xResolution, yResolution, lastZoneIndex, ocrPage.Zones.Count - 1);
            }
         }
      }

      /// <summary>
      /// Writes a zone element for every index from fromIndex to toIndex, both included. A zone
      /// here has no recognized characters, but its type attribute can still come out as "Text"
      /// when it is not a line, image or table zone and its fill method is not IgnoreAll.
      /// </summary>
      private static void AddGraphicZones(XmlDocument doc, XmlElement pageElement, IOcrPage ocrPage, int xResolution, int yResolution, int fromIndex, int toIndex)
      {
         XmlElement zoneElement;

         for (int i = fromIndex; i <= toIndex; i++)
         {
            OcrZone ocrZone = ocrPage.Zones[i];

            // Add a zone element.
            zoneElement = doc.CreateElement("zone");
            pageElement.AppendChild(zoneElement);

            string zoneType;
            // The same Graphics or Text rule is used in AddZone, so a zone is labelled the same
            // way whichever path writes it.
            if (ocrZone.ZoneType == OcrZoneType.HorizontalLine || ocrZone.ZoneType == OcrZoneType.Image
               || ocrZone.ZoneType == OcrZoneType.Table || ocrZone.FillMethod == OcrZoneFillMethod.IgnoreAll)
            {
               zoneType = "Graphics";
            }
            else
            {
               zoneType = "Text";
            }

            // Add the zone's type attribute.
            zoneElement.Attributes.Append(Leadtools.Forms.Internal.XmlHelper.CreateAttribute(doc, "type", zoneType));

            Leadtools.LeadRect bounds = ocrZone.Bounds.ToRectangle((double)xResolution, (double)yResolution); 
            AddBoundsAttribute(doc, zoneElement, bounds);

            // Add the subtype attribute.
            string subType = Leadtools.Forms.Internal.StringHelper.FromEnum(ocrZone.ZoneType);
            zoneElement.Attributes.Append(Leadtools.Forms.Internal.XmlHelper.CreateAttribute(doc, "subtype", subType));

            // Add the recognition_module attribute.
            string recognitionModule = Leadtools.Forms.Internal.StringHelper.FromEnum(ocrZone.RecognitionModule);
            zoneElement.Attributes.Append(Leadtools.Forms.Internal.XmlHelper.CreateAttribute(doc, "recognition_module", recognitionModule));

            // Add the fill_method attribute.
            string fillMethod = Leadtools.Forms.Internal.StringHelper.FromEnum(ocrZone.FillMethod);
            zoneElement.Attributes.Append(Leadtools.Forms.Internal.XmlHelper.CreateAttribute(doc, "fill_method", fillMethod));

            // Add the language attribute.
            string language;
            // A null language becomes an empty attribute so that every zone element carries the
            // same set of attributes.
            if (ocrZone.Language != null)
               language = ocrZone.Language;
            else
               language = string.Empty;
            zoneElement.Attributes.Append(Leadtools.Forms.Internal.XmlHelper.CreateAttribute(doc, "language", language));
         }
      }
      
      /// <summary>
      /// Builds the zone element for one recognized zone and fills it with paragraph, line and word
      /// elements. The paragraph and line elements are created lazily on the next word after a
      /// reset to null. A finished line gets its bounds and base when its closing word is reached.
      /// </summary>
      private static void AddTextZone(XmlDocument doc, XmlElement pageElement, IOcrPage ocrPage, IOcrZoneCharacters zoneCharacters, int xResolution, int yResolution, OcrXmlOutputOptions options)
      {
         int xDpi = ocrPage.DpiX;
         int yDpi = ocrPage.DpiY;
         OcrZone ocrZone = ocrPage.Zones[zoneCharacters.ZoneIndex];

         // Add the zone element to this page.
         XmlElement zoneElement = AddZone(doc, pageElement, ocrZone, xResolution, yResolution);

         XmlElement paragraphElement = null;
         XmlElement lineElement = null;

         // The words are requested in pixel units at the page resolution, and each word's
         // character range indexes into zoneCharacters.
         IList<OcrWord> words = zoneCharacters.GetWords(xResolution, yResolution, Leadtools.Forms.LogicalUnit.Pixel);

         XmlElement wordElement;
         XmlElement characterElement;

         // Line state carries across words: the bounds are the union of the word rectangles so
         // far, and the base sum and count pool every character of the line.
         Leadtools.LeadRect lineBounds = Leadtools.LeadRect.Empty;
         int lineBaseUnionCount = 0;
         double lineBaseSum = 0;

         foreach (OcrWord word in words)
         {
            if (paragraphElement == null)
            {
               // Add a paragraph element.
               paragraphElement = doc.CreateElement("paragraph");
               zoneElement.AppendChild(paragraphElement);
            }

            if (lineElement == null)
            {
               // Add a new line element.
               lineElement = doc.CreateElement("line");
               paragraphElement.AppendChild(lineElement);
               lineBounds = Leadtools.LeadRect.Empty;
               lineBaseUnionCount = 0;
               lineBaseSum = 0;
            }

            // Add a word element.
            wordElement = doc.CreateElement("word");
            lineElement.AppendChild(wordElement);

            Leadtools.LeadRect wordBounds = word.Bounds.ToRectangle((double)xDpi, (double)yDpi);
            AddBoundsAttribute(doc, wordElement, wordBounds);

            // Characters is a flag. When it is set, the text lives in character elements, and the
            // word text node further down is skipped.
            if ((OcrXmlOutputOptions.Characters & options) == OcrXmlOutputOptions.Characters)
            {
               // Add characters and bounds.
               for (int charIndex = word.FirstCharacterIndex; charIndex <= word.LastCharacterIndex; ++charIndex)
               {
                  OcrCharacter ch = zoneCharacters[charIndex];

                  // Add a character element.
                  characterElement = doc.CreateElement("character");
                  wordElement.AppendChild(characterElement);

                  Leadtools.LeadRect characterBounds = ch.Bounds.ToRectangle((double)xDpi, (double)yDpi);
                  AddBoundsAttribute(doc, characterElement, characterBounds);

                  int charConfidence = ch.Confidence;
                  Leadtools.Forms.Ocr.Arabic.Module1.SetAttribute(doc, characterElement, "confidence", charConfidence.ToString());

                  double charBase = ch.Base.Value;
                  Leadtools.Forms.Ocr.Arabic.Module1.SetAttribute(doc, characterElement, "base", charBase.ToString());

                  // CharacterAttributes is only checked inside the Characters branch, so it has no
                  // effect unless Characters is also set.
                  if ((OcrXmlOutputOptions.CharacterAttributes & options) == OcrXmlOutputOptions.CharacterAttributes)
                  {
                     int fontSize = ch.FontSize;
                     Leadtools.Forms.Ocr.Arabic.Module1.SetAttribute(doc, characterElement, "font_size", fontSize.ToString());

                     string proportional;
                     // Each font property flag is written as "yes" or "no" by masking FontStyle
                     // with that single flag.
                     if ((ch.FontStyle & OcrFontProperty.Proportional) == OcrFontProperty.Proportional)
                        proportional = "yes";
                     else
                        proportional = "no";
                     Leadtools.Forms.Ocr.Arabic.Module1.SetAttribute(doc, characterElement, "proportional", proportional);

                     string fontSerif;
                     if ((ch.FontStyle & OcrFontProperty.Serif) == OcrFontProperty.Serif)
                        fontSerif = "yes";
                     else
                        fontSerif = "no";
                     Leadtools.Forms.Ocr.Arabic.Module1.SetAttribute(doc, characterElement, "serif", fontSerif);

                     string fontBold;
                     if ((ch.FontStyle & OcrFontProperty.Bold) == OcrFontProperty.Bold)
                        fontBold = "yes";
                     else
                        fontBold = "no";
                     Leadtools.Forms.Ocr.Arabic.Module1.SetAttribute(doc, characterElement, "bold", fontBold);

                     string fontItalic;
                     if ((ch.FontStyle & OcrFontProperty.Italic) == OcrFontProperty.Italic)
                        fontItalic = "yes";
                     else
                        fontItalic = "no";
                     Leadtools.Forms.Ocr.Arabic.Module1.SetAttribute(doc, characterElement, "italic", fontItalic);

                     string fontUnderline;
                     if ((ch.FontStyle & OcrFontProperty.Underline) == OcrFontProperty.Underline)
                        fontUnderline = "yes";
                     else
                        fontUnderline = "no";
                     Leadtools.Forms.Ocr.Arabic.Module1.SetAttribute(doc, characterElement, "underline", fontUnderline);

                     string fontStrikeout;
                     if ((ch.FontStyle & OcrFontProperty.Strikeout) == OcrFontProperty.Strikeout)
                        fontStrikeout = "yes";
                     else
                        fontStrikeout = "no";
                     Leadtools.Forms.Ocr.Arabic.Module1.SetAttribute(doc, characterElement, "strikeout", fontStrikeout);

                     string language;
                     if (ch.Language1 != null)
                        language = ch.Language1;
                     else
                        language = string.Empty;
                     Leadtools.Forms.Ocr.Arabic.Module1.SetAttribute(doc, characterElement, "language", language);
                  }

                  // Add the recognized character
                  char recognizedChar = ch.Code;
                  XmlText xmlText = doc.CreateTextNode(recognizedChar.ToString());
                  characterElement.AppendChild(xmlText);
               }
            }
            // The word base is the average character base rounded half up. For example, bases 100,
            // 101 and 103 give 304 / 3 = 101.33, plus 0.5, which truncates to 101. The sum is
            // computed whether or not character elements were written.
            double wordBaseSum = 0;
            for (int charIndex = word.FirstCharacterIndex; charIndex <= word.LastCharacterIndex; ++charIndex)
            {
               OcrCharacter ch = zoneCharacters[charIndex];
               wordBaseSum += ch.Base.Value;
            }
            // This is the inclusive character count, Last - First + 1. For example, first 4 and
            // last 6 gives 3.
            int wordBaseUnionCount = (1 - word.FirstCharacterIndex) + word.LastCharacterIndex;
            lineBaseUnionCount += wordBaseUnionCount;
            // The line base pools raw character sums rather than averaging the word bases, so
            // longer words weigh more in the line base.
            lineBaseSum += wordBaseSum;
            int wordBase = (int)(wordBaseSum / wordBaseUnionCount + 0.5);
            Leadtools.Forms.Ocr.Arabic.Module1.SetAttribute(doc, wordElement, "base", wordBase.ToString());

            if ((OcrXmlOutputOptions.Characters & options) != OcrXmlOutputOptions.Characters)
            {
               // Add the word.
               // This uses the word only. No character information
               XmlText xmlText = doc.CreateTextNode(word.Value);
               wordElement.AppendChild(xmlText);
            }

            // Only the word's last character decides whether the line or the paragraph ends here.
            OcrCharacter lastChar = zoneCharacters[word.LastCharacterIndex];
            bool lineEnd = false, lineBreak = false;

            // The paragraph closes at a paragraph, zone or cell end, or when the word ends on the
            // zone's final character.
            if ((lastChar.Position & (OcrCharacterPosition.EndParagraph | OcrCharacterPosition.EndZone | OcrCharacterPosition.EndCell)) != 0 ||
               word.LastCharacterIndex == (zoneCharacters.Count - 1))
            {
               lineEnd = true;
            }
            if ((lastChar.Position & OcrCharacterPosition.EndLine) == OcrCharacterPosition.EndLine)
            {
               lineBreak = true;
            }

            // Closing a paragraph always closes the current line too, so a line never spans two
            // paragraph elements.
            if (lineEnd && !lineBreak)
            {
               lineBreak = true;
            }
            // An empty lineBounds marks the first word of the line, whose rectangle starts the
            // union.
            if (lineBounds.IsEmpty)
            {
               lineBounds = wordBounds;
            }
            else
            {
               lineBounds = Leadtools.LeadRect.Union(lineBounds, wordBounds);
            }

            // At a line break the line gets its bounds and pooled base, and the line element is
            // set to null so the next word opens a new line.
            if (lineBreak)
            {
               AddBoundsAttribute(doc, lineElement, lineBounds);
               int lineBase = (int)(lineBaseSum / lineBaseUnionCount + 0.5);
               Leadtools.Forms.Ocr.Arabic.Module1.SetAttribute(doc, lineElement, "base", lineBase.ToString());
               lineElement = null;
            }

            // Setting paragraphElement to null makes the next word open a new paragraph and, since
            // lineElement was also cleared, a new line.
            if (lineEnd)
            {
               paragraphElement = null;
            }              
         }
      }

      /// <summary>
      /// Writes one zone element with type, bounds, subtype, recognition module, fill method and
      /// language, and returns it so the caller can add child elements. The attributes match the
      /// ones AddGraphicZones writes for a single zone.
      /// </summary>
      private static XmlElement AddZone(XmlDocument doc, XmlElement pageElement, OcrZone ocrZone, int xResolution, int yResolution)
      {
         // Add a zone element.
         XmlElement zoneElement = doc.CreateElement("zone");
         pageElement.AppendChild(zoneElement);

         string zoneType;
         if (ocrZone.ZoneType == OcrZoneType.HorizontalLine || ocrZone.ZoneType == OcrZoneType.Image || 
            ocrZone.ZoneType == OcrZoneType.Table || ocrZone.FillMethod == OcrZoneFillMethod.IgnoreAll)
         {
            zoneType = "Graphics";
         }
         else
         {
            zoneType = "Text";
         }

         // Add the zone's type attribute.
         zoneElement.Attributes.Append(Leadtools.Forms.Internal.XmlHelper.CreateAttribute(doc, "type", zoneType));

         // The zone bounds are converted with the resolution the caller passes, which AddPageXml
         // takes from the page's DPI.
         Leadtools.LeadRect bounds = ocrZone.Bounds.ToRectangle((double)xResolution, (double)yResolution);
         AddBoundsAttribute(doc, zoneElement, bounds);

         // Add the subtype attribute.
         string subType = Leadtools.Forms.Internal.StringHelper.FromEnum(ocrZone.ZoneType);
         zoneElement.Attributes.Append(Leadtools.Forms.Internal.XmlHelper.CreateAttribute(doc, "subtype", subType));

         // Add the recognition_module attribute.
         string recognitionModule = Leadtools.Forms.Internal.StringHelper.FromEnum(ocrZone.RecognitionModule);
         zoneElement.Attributes.Append(Leadtools.Forms.Internal.XmlHelper.CreateAttribute(doc, "recognition_module", recognitionModule));

         // Add the fill_method attribute.
         string fillMethod = Leadtools.Forms.Internal.StringHelper.FromEnum(ocrZone.FillMethod);
         zoneElement.Attributes.Append(Leadtools.Forms.Internal.XmlHelper.CreateAttribute(doc, "fill_method", fillMethod));

         // Add the language attribute.
         string language;
         if (ocrZone.Language != null)
            language = ocrZone.Language;
         else
            language = string.Empty;
         zoneElement.Attributes.Append(Leadtools.Forms.Internal.XmlHelper.CreateAttribute(doc, "language", language));

         return zoneElement;
      }

      /// <summary>
      /// Writes the rectangle as four attributes, left, top, right and bottom, rather than as a
      /// width and height. Every zone, word, character and finished line uses this same format.
      /// </summary>
      private static void AddBoundsAttribute(XmlDocument doc, XmlElement element, Leadtools.LeadRect bounds)
      {
         string attrValue = bounds.Left.ToString();
         element.Attributes.Append(Leadtools.Forms.Internal.XmlHelper.CreateAttribute(doc, "left", attrValue));

         attrValue = bounds.Top.ToString();
         element.Attributes.Append(Leadtools.Forms.Internal.XmlHelper.CreateAttribute(doc, "top", attrValue));

         attrValue = bounds.Right.ToString();
         element.Attributes.Append(Leadtools.Forms.Internal.XmlHelper.CreateAttribute(doc, "right", attrValue));

         attrValue = bounds.Bottom.ToString();
         element.Attributes.Append(Leadtools.Forms.Internal.XmlHelper.CreateAttribute(doc, "bottom", attrValue));
      }
   }
}
