/*
 * Moves one page between the managed library and the native recognition engine.
 * InitializeFromProperties wraps the page pixels in a native image description and drops any
 * previous result. Each preprocessing step (invert, rotate, deskew) replaces the engine page with
 * a corrected copy when one is needed. InternalRecognize pushes the image and zones, sorts the
 * native character list into per-zone characters, words and fonts, and keeps the page text in
 * unmanaged memory. The font-size helpers measure Arabic text with SkiaSharp to fit words to their
 * recognized bounds.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Leadtools;
using Leadtools.Forms;
using Leadtools.Forms.Ocr;
using Leadtools.Forms.Ocr.Common;
using Leadtools.ImageProcessing;
using Leadtools.ImageProcessing.Core;
using Leadtools.Forms.Ocr.Arabic.Internal;
using SkiaSharp;

namespace Leadtools.Forms.Ocr.Arabic
{
   public partial class OcrPage
   {
      // Skews below half a degree are left alone; they do not hinder recognition.
      private const int MinimumSkewAngle = 50;

      /// <summary>
      /// Takes a new engine page: the page properties, the native image over its pixels, and no
      /// recognition result. The zones are kept.
      /// </summary>
      internal unsafe void InitializeFromProperties(PagesHelper.PageProperties pageProperties)
      {
         // Each call allocates a new native image description that points at the page's pixel
         // buffer through _bits and gives its size, stride, depth and resolution.
         _pageProps = pageProperties;
         _originalFormat = pageProperties.OriginalFormat;
         _himage = (TH_IMAGE_T*)global::Module1.AllocateMemory((uint)sizeof(TH_IMAGE_T));
         _himage->Width = pageProperties.Width;
         _himage->LineSize = pageProperties.BytesPerLine;
         _himage->Height = pageProperties.Height;
         _himage->BitsPerPixel = pageProperties.BitsPerPixel;
         _himage->XResolution = pageProperties.DpiX;
         _himage->YResolution = pageProperties.DpiY;
         _himage->Bits = pageProperties._bits;
         // Any earlier result belongs to the old image, so it is dropped, and the page counts as
         // not deskewed until a deskew step runs again.
         FreeRecognitionData();
         _isDeskewed = false;
      }

      internal void FreeRecognitionData()
      {
         // The buffer comes from Marshal.StringToHGlobalUni in InternalRecognize, so FreeHGlobal
         // matches it; zeroing the fields afterwards makes a second call do nothing.
         if (_recognitionData != IntPtr.Zero)
            Marshal.FreeHGlobal(_recognitionData);
         _recognitionData = IntPtr.Zero;
         _recognitionDataLength = 0;
         _pageCharacters = null;
         _isRecognized = false;
      }

      internal void ResetOwner()
      {
         _owner = null;
         ((OcrZoneCollection)_zones).ResetOwner();
      }

      internal void ClearAndCopyZones(IOcrZoneCollection zones)
      {
         OcrZoneCollection pageZones = (OcrZoneCollection)_zones;
         // Clears the page's zones, adds each given zone in order, then updates the indices once
         // after all of them are added.
         pageZones.Clear();
         foreach (OcrZone zone in zones)
            pageZones.AddZoneInternal(zone);
         pageZones.UpdateZoneIndicies();
      }

      /// <summary>
      /// Runs the command on the page (All: invert, rotate, deskew) and replaces the engine page
      /// with the result; false when canceled.
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      internal bool InternalAutoPreprocess(OcrAutoPreprocessPageCommand command, ProgressCallbackHelper callbackHelper, [MarshalAs(UnmanagedType.U1)] bool setImage)
      {
         // The engine is reached through the page's owner, so the page must still belong to a
         // document.
         OcrEngine engine = _owner.Owner.MyEngine;
         // Only with setImage does this call open and close the progress page and push the final
         // image to the engine.
         if (setImage)
            callbackHelper.BeginPage();
         try
         {
            // Steps run in the fixed order invert, rotate, deskew, so deskewing works on an
            // upright page; after a cancel, each later step returns at once.
            bool all = command == OcrAutoPreprocessPageCommand.All;
            if (all || command == OcrAutoPreprocessPageCommand.Invert)
               PreprocessStep(OcrAutoPreprocessPageCommand.Invert, engine, callbackHelper);
            if (all || command == OcrAutoPreprocessPageCommand.Rotate)
               PreprocessStep(OcrAutoPreprocessPageCommand.Rotate, engine, callbackHelper);
            if (all || command == OcrAutoPreprocessPageCommand.Deskew)
            {
               PreprocessStep(OcrAutoPreprocessPageCommand.Deskew, engine, callbackHelper);
               // A deskew that was canceled leaves the page marked as not deskewed.
               _isDeskewed = !callbackHelper.IsCanceled;
            }
            // UseThunkServer is false in this engine, so the image is pushed here whenever
            // setImage is set.
            if (setImage && !engine.UseThunkServer)
               SetImageToEngine();
         }
         finally
         {
            if (setImage)
               callbackHelper.EndPage();
         }
         return !callbackHelper.IsCanceled;
      }

      private unsafe void PreprocessStep(OcrAutoPreprocessPageCommand step, OcrEngine engine, ProgressCallbackHelper callbackHelper)
      {
         // Once canceled, this and every later step is skipped.
         if (callbackHelper.IsCanceled)
            return;

         RasterImage image = null;
         try
         {
            if (step == OcrAutoPreprocessPageCommand.Invert)
            {
               // Inversion works on a raster copy of the page; a page found not inverted ends the
               // step without touching the engine page, and finally still disposes the copy.
               image = GetProcessingRasterImage();
               InvertedPageCommand invert = new InvertedPageCommand(InvertedPageCommandFlags.Process);
               invert.Run(image);
               if (!invert.IsInverted)
                  return;
            }
            else
            {
               int angle;
               TH_ERRCODE_T code = step == OcrAutoPreprocessPageCommand.Rotate
                  ? ThNativeMethods.DetectOrientation(engine.THHelper, engine.OcrHandle, _himage, &angle)
                  : ThNativeMethods.GetSkewAngle(engine.THHelper, engine.OcrHandle, _himage, &angle);
               // A page whose orientation cannot be told is left as it is.
               if (code == TH_ERRCODE_T.TH_ERR_ORIENTATION || code == TH_ERRCODE_T.TH_ERR_USER_ABORT)
                  return;
               // Any other failure code goes through ExceptionHelper.Check.
               ExceptionHelper.Check(code);

               // The orientation comes in degrees to turn clockwise, the skew in hundredths of a
               // degree that the text is turned clockwise. The page is copied only to be turned.
               angle = step == OcrAutoPreprocessPageCommand.Rotate ? angle * 100 : -angle;
               // The threshold also applies to orientation. A detected turn of 90 becomes 9000 and
               // is applied with Resize, so the image is resized to hold the turned page. A skew
               // of 30 becomes -30, is under 50 and is ignored, while a skew of 120 turns the page
               // by -120 with no resize.
               if (Math.Abs(angle) < MinimumSkewAngle)
                  return;
               image = GetProcessingRasterImage();
               RotateCommandFlags flags = step == OcrAutoPreprocessPageCommand.Rotate ? RotateCommandFlags.Resize : RotateCommandFlags.None;
               // Corners uncovered by the turn are filled with white.
               new RotateCommand(angle, flags, RasterColor.FromKnownColor(RasterKnownColor.White)).Run(image);
            }

            // A null copy leaves the current engine page in place; otherwise the old engine page
            // is deleted before this page takes the new one.
            PagesHelper.PageProperties newPage = PagesHelper.CopyEnginePage(image, 1);
            if (newPage != null)
            {
               PagesHelper.DeleteEnginePage(engine, _owner.Owner, this);
               InitializeFromProperties(newPage);
            }
         }
         finally
         {
            Helper.Dispose(image);
         }
      }

      /// <summary>
      /// Recognizes the zones of the page and keeps the characters and the text; false when
      /// canceled, which leaves the page unrecognized.
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      internal unsafe bool InternalRecognize(ProgressCallbackHelper callbackHelper)
      {
         CheckIfOk();
         OcrEngine engine = _owner.Owner.MyEngine;
         callbackHelper.BeginPage();
         try
         {
            if (callbackHelper.IsCanceled)
               return false;
            // The old result is dropped first, so a cancel or an exception below leaves the page
            // unrecognized.
            FreeRecognitionData();
            if (!engine.UseThunkServer)
               SetImageToEngine();
            // Both the image and the zones must be in the engine before Recognize runs.
            SetZonesToEngine();

            TH_CHARNODE_T* node;
            TH_ERRCODE_T code = ThNativeMethods.Recognize(engine.THHelper, engine.OcrHandle, &node);
            ExceptionHelper.Check(code);
            if (code == TH_ERRCODE_T.TH_ERR_USER_ABORT || callbackHelper.IsCanceled)
               return false;

            // One character list per zone, indexed like _zones; each native node's Region picks
            // its list, so every region must be below the zone count.
            List<IOcrZoneCharacters> zoneCharactersList = new List<IOcrZoneCharacters>();
            for (int i = 0; i < _zones.Count; i++)
               zoneCharactersList.Add(new OcrZoneCharacters(i));
            for (; node != null; node = node->Next)
            {
               OcrCharacter character = LettersHelper.Convert(node);
               // The native end-of-word, end-of-line and end-of-region flags become the character
               // positions that GetText and word building read.
               if ((node->Flags & TH_CHARNODE_T.WordEnd) != 0)
                  character.Position |= OcrCharacterPosition.EndOfWord;
               if ((node->Flags & TH_CHARNODE_T.LineEnd) != 0)
                  character.Position |= OcrCharacterPosition.EndOfLine;
               if ((node->Flags & TH_CHARNODE_T.RegionEnd) != 0)
                  character.Position |= OcrCharacterPosition.EndOfZone;
               character.Confidence = node->Confidence;
               // The baseline is the node's bottom edge, in pixels.
               character.Base = new LogicalLength(node->Bottom, LogicalUnit.Pixel);
               zoneCharactersList[node->Region].Add(character);
            }

            // OmrHelper handles the marks; OMR zones are then skipped when words and fonts are
            // built.
            new OmrHelper().RecognizeMarks(this, zoneCharactersList, callbackHelper);

            // Font sizes use the lower of the two resolutions, for example 200 for a page at 300
            // by 200 dpi.
            int minDpi = Math.Min(DpiX, DpiY);
            for (int i = 0; i < zoneCharactersList.Count; i++)
            {
               if (_zones[i].FillMethod == OcrZoneFillMethod.Omr)
                  continue;
               List<MyWord> words = BuildZoneWords(zoneCharactersList[i], DpiX, DpiY);
               // BuildZoneWords can return null, and then that zone gets no font attributes.
               if (words != null)
                  SetWordsFontAttributes(null, _owner, zoneCharactersList[i], words, minDpi, DpiX, DpiY);
            }
            _pageCharacters = new OcrPageCharacters(this, zoneCharactersList);

            string text = GetText(zoneCharactersList);
            // The text is kept as unmanaged UTF-16 with its length in bytes, not counting the
            // terminator: 10 characters give 20.
            _recognitionData = Marshal.StringToHGlobalUni(text);
            _recognitionDataLength = text.Length * sizeof(char);
            _isRecognized = true;
         }
         finally
         {
            callbackHelper.EndPage();
         }
         return !callbackHelper.IsCanceled;
      }

      /// <summary>
      /// The text of the zones: words apart by spaces, lines and zones ended by a line break.
      /// </summary>
      private static string GetText(List<IOcrZoneCharacters> zoneCharactersList)
      {
         // A character that ends a line or a zone gets only a line break, even if it also ends a
         // word, and a word end alone gets a space. For example, A marked end of word followed by
         // B marked end of line gives "A B" and a line break. Zones follow each other with no
         // extra separator.
         StringBuilder text = new StringBuilder();
         foreach (IOcrZoneCharacters zoneCharacters in zoneCharactersList)
         {
            foreach (OcrCharacter character in zoneCharacters)
            {
               text.Append(character.Code);
               if ((character.Position & (OcrCharacterPosition.EndOfLine | OcrCharacterPosition.EndOfZone)) != 0)
                  text.Append(Environment.NewLine);
               else if ((character.Position & OcrCharacterPosition.EndOfWord) != 0)
                  text.Append(' ');
            }
         }
         return text.ToString();
      }

      /// <summary>
      /// The point size at which the line's text fills the line's bounds, 0 when there is none.
      /// </summary>
      private unsafe int GetLineWordsInitialFontSize(HDC__* hDC, string text, LeadRect lineBounds, int minDpi)
      {
         // This is the text's width at one point, since at minDpi pixels per inch a point is
         // minDpi / 72 pixels. Example: at 300 dpi, a 1200 by 50 pixel line whose text measures 40
         // pixels gives 30 points by width and 50 * 72 / 300 = 12 by height. The smaller value,
         // 12, goes to Helper.TruncateValue.
         float widthAtOnePoint = MeasureText(text, minDpi / 72f);
         if (widthAtOnePoint <= 0 || lineBounds.Width <= 0 || lineBounds.Height <= 0)
            return 0;
         double byWidth = lineBounds.Width / widthAtOnePoint;
         double byHeight = lineBounds.Height * 72.0 / minDpi;
         return Helper.TruncateValue(Math.Min(byWidth, byHeight));
      }

      /// <summary>
      /// The point size, at most fontSize, at which the word fits its bounds.
      /// </summary>
      private unsafe int RescaleWordsFontSize(HDC__* hDC, MyWord word, int fontSize, int minDpi)
      {
         // The word is measured at the line's point size converted to pixels, and a word that
         // already fits keeps that size. Example: size 12 at 300 dpi is 50 pixels; a word 250
         // pixels wide in 200 pixels of bounds gives 12 * 200 / 250 = 9.6, which goes to
         // Helper.TruncateValue and is kept at least 1.
         float width = MeasureText(word.Text, fontSize * minDpi / 72f);
         if (width <= word.WordBounds.Width || width <= 0)
            return fontSize;
         return Math.Max(1, Helper.TruncateValue(fontSize * word.WordBounds.Width / width));
      }

      private static SKTypeface _measuringTypeface;

      /// <summary>
      /// The width in pixels of the text at a font size in pixels, in a typeface with Arabic letters.
      /// </summary>
      private static float MeasureText(string text, float size)
      {
         // The typeface is searched for once and cached for every later call: it is the first
         // installed family holding the Arabic letter tested for, or else the default typeface.
         if (_measuringTypeface == null)
         {
            SKTypeface arabic = SKTypeface.Default;
            foreach (string family in SKFontManager.Default.FontFamilies)
            {
               SKTypeface typeface = SKTypeface.FromFamilyName(family);
               if (typeface != null && typeface.ContainsGlyph('\u0628'))
               {
                  arabic = typeface;
                  break;
               }
            }
            _measuringTypeface = arabic;
         }
         // A font at the requested pixel size is created for each call and disposed after
         // measuring.
         using (SKFont font = new SKFont(_measuringTypeface, size))
            return font.MeasureText(text);
      }
   }
}
