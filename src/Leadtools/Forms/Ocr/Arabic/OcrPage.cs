/*
 * Wraps one page held by the OCR engine. Image metrics come from the engine page properties, while
 * image access, thumbnails, inversion checks, preprocessing, auto-zoning, zone file I/O and
 * recognition go through the owning page collection's document and engine. Most operations first
 * call CheckIfOk, so a page detached from its collection throws InvalidOperationException. Public
 * AutoPreprocess, AutoZone and Recognize each start a ProgressCallbackHelper for this page's
 * index, stop it in a finally block and delegate to internal routines. Recognized characters can
 * be rebuilt per zone or replaced, and can be grouped into words whose font sizes and bounds are
 * estimated line by line and written back to each character.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using Leadtools;
using Leadtools.Forms;
using Leadtools.Forms.Ocr;
using Leadtools.Forms.Ocr.Common;
using Leadtools.ImageProcessing;
using Leadtools.ImageProcessing.Core;
using Leadtools.Forms.Ocr.Arabic.Internal;

namespace Leadtools.Forms.Ocr.Arabic
{
   public partial class OcrPage : MarshalByRefObject, IOcrPage
   {
      /// <summary>
      /// Engine page metrics returned by the dimension properties; DpiX and DpiY here drive every
      /// logical-to-pixel conversion in this class.
      /// </summary>
      internal PagesHelper.PageProperties _pageProps;
      /// <summary>
      /// Native engine image handle; null in the constructor until InitializeFromProperties runs,
      /// and passed to the engine by SetImageToEngine and ZonesHelper.AutoZone.
      /// </summary>
      internal unsafe TH_IMAGE_T* _himage;
      private RasterImageFormat _originalFormat;
      private bool _isRecognized;
      /// <summary>
      /// Recognized text as UTF-16 bytes; RecognizeText decodes _recognitionDataLength bytes from
      /// here, so that length counts bytes, not characters.
      /// </summary>
      private IntPtr _recognitionData;
      private int _recognitionDataLength;
      /// <summary>
      /// Read by GetRecognizedCharacters and replaced by SetRecognizedCharacters or the
      /// PageCharacters setter.
      /// </summary>
      private IOcrPageCharacters _pageCharacters;
      /// <summary>
      /// Static, so shared by every OcrPage; RefineWordsFontSize sets it just before sorting
      /// because MySortFunction reads it to pick the direction.
      /// </summary>
      private static bool _sortAscending;
      private OcrPageCollection _owner;
      private IOcrZoneCollection _zones;
      /// <summary>
      /// While false, the internal AutoZone runs a deskew pass before zoning.
      /// </summary>
      private bool _isDeskewed;
      public virtual IOcrDocument Document
      {
         get
         {
            CheckIfOk();
            return _owner.Owner;
         }
      }
      public virtual int Width
      {
         get { return _pageProps.Width; }
      }
      public virtual int Height
      {
         get { return _pageProps.Height; }
      }
      public virtual int BitsPerPixel
      {
         get { return _pageProps.BitsPerPixel; }
      }
      public virtual int BytesPerLine
      {
         get { return _pageProps.BytesPerLine; }
      }
      public virtual int DpiX
      {
         get { return _pageProps.DpiX; }
      }
      public virtual int DpiY
      {
         get { return _pageProps.DpiY; }
      }
      public virtual byte[] GetPalette()
      {
         return null;
      }
      public virtual RasterImageFormat OriginalFormat
      {
         get { return _originalFormat; }
      }
      public virtual bool IsRecognized
      {
         [return: MarshalAs(UnmanagedType.U1)]
         get { return _isRecognized; }
      }
      /// <summary>
      /// Original yields null; any other page type fetches the current image from the engine, which
      /// callers in this class dispose when done.
      /// </summary>
      public virtual RasterImage GetRasterImage(OcrPageType pageType)
      {
         CheckIfOk();

         if (pageType == OcrPageType.Original)
            return null;
         else
            return PagesHelper.GetPageFromEngine(_pageProps);
      }
      public virtual RasterImage GetRasterImage()
      {
         return GetRasterImage(OcrPageType.Current);
      }

      public virtual void SetRasterImage(RasterImage image)
      {
         if (image == null)
            throw new ArgumentNullException("image");

         CheckIfOk();

         // The new engine page is built before the old one is deleted, so if creation throws or
         // returns null the page keeps its current image and properties.
         PagesHelper.PageProperties newPage = PagesHelper.CreateEnginePage(image, image.Page, ProgressCallbackHelper.Empty);
         if (newPage != null)
         {
            PagesHelper.DeleteEnginePage(_owner.Owner.MyEngine, _owner.Owner, this);
            InitializeFromProperties(newPage);
         }
      }
      public virtual RasterImage CreateThumbnail(int thumbnailWidth, int thumbnailHeight)
      {
         CheckIfOk();

         // The engine image lives only for the thumbnail call; the thumbnail is 24 bits per pixel,
         // top-left, bicubic-resized and owned by the caller.
         using (RasterImage image = PagesHelper.GetPageFromEngine(_pageProps))
            return image.CreateThumbnail(thumbnailWidth, thumbnailHeight, 24, RasterViewPerspective.TopLeft, RasterSizeFlags.Bicubic);
      }
      public virtual void AutoPreprocess(OcrAutoPreprocessPageCommand command, OcrProgressCallback callback)
      {
         CheckIfOk();

         // The page's collection index is both first and last page, so progress covers this page
         // alone; Stop runs in finally even when preprocessing throws.
         int engineIndex = _owner.IndexOf(this);
         ProgressCallbackHelper callbackHelper = new ProgressCallbackHelper();
         callbackHelper.Start(_owner.Owner.MyEngine, _owner.Owner, callback, engineIndex, engineIndex);
         try
         {
            InternalAutoPreprocess(command, callbackHelper, true);
         }
         finally
         {
            callbackHelper.Stop(_owner.Owner.MyEngine, _owner.Owner);
         }
      }
      [return: MarshalAs(UnmanagedType.U1)]
      public virtual bool IsInverted()
      {
         CheckIfOk();

         RasterImage image = this.GetRasterImage();
         try
         {
            // Only 1-bit images are tested with InvertedPageCommand; deeper images are reported as
            // not inverted without analysis, and the image is disposed either way.
            if (image.BitsPerPixel == 1)
            {
               InvertedPageCommand cmd = new InvertedPageCommand(InvertedPageCommandFlags.Process);
               cmd.Run(image);
               return cmd.IsInverted;
            }
            else
               return false;
         }
         finally
         {
            Helper.Dispose(image);
         }
      }
      public virtual IOcrZoneCollection Zones
      {
         get { return _zones; }
      }
      public virtual IOcrTableZoneManager TableZoneManager
      {
         get { return null; }
      }
      /// <summary>
      /// Converts the zone's stored logical bounds to pixels at the page's own DpiX and DpiY.
      /// </summary>
      public virtual LeadRect GetZoneBoundsInPixels(int zoneIndex)
      {
         CheckIfOk();

         return _zones[zoneIndex].Bounds.ToRectangle(_pageProps.DpiX, _pageProps.DpiY);
      }
      /// <summary>
      /// Returns the index of the first zone, in collection order, whose pixel rectangle contains
      /// the point, or -1 when there are no zones or none contains it; point and bounds are both
      /// converted at the page resolution.
      /// </summary>
      public virtual int HitTestZone(LogicalPoint point)
      {
         CheckIfOk();

         if (_zones.Count == 0)
            return -1;
         LeadPoint convPoint = point.ToPoint(_pageProps.DpiX, _pageProps.DpiY);
         int zoneIndex = -1;
         int i = 0;
         // The loop stops at the first hit, so overlapping zones resolve to the lowest index.
         if (0 < _zones.Count) do
            {
               LeadRect convRect = _zones[i].Bounds.ToRectangle(_pageProps.DpiX, _pageProps.DpiY);
               if (convRect.Contains(convPoint))
               {
                  zoneIndex = i;
               }
               i++;
            }
            while (zoneIndex == -1 && i < _zones.Count);
         return zoneIndex;
      }
      /// <summary>
      /// Replaces the zone collection with engine-detected zones. The collection is cleared before
      /// the try block, so a later failure leaves the page with no zones. setImage controls both
      /// the BeginPage/EndPage bracketing and the push of the image to the engine, which is skipped
      /// when UseThunkServer is set.
      /// </summary>
      internal unsafe void AutoZone(OcrZoneParser zoneParser, OcrZoneFillMethod fillMethod, LogicalUnit zonesUnit, ProgressCallbackHelper callbackHelper, [MarshalAs(UnmanagedType.U1)] bool setImage)
      {
         if (!_owner.Owner.MyEngine.ZoneManager.IsFillMethodSupported(fillMethod))
            throw new InvalidOperationException("Unsupported fill method: " + fillMethod.ToString());
         // ICR filling also needs IcrProfessional support unlocked, beyond the engine supporting
         // the method.
         if (fillMethod == OcrZoneFillMethod.Icr)
         {
            SupportHelper.CheckIfSupportIsUnlocked(RasterSupportType.IcrProfessional);
         }
         ((OcrZoneCollection)_zones).Clear();
         if (setImage)
            callbackHelper.BeginPage();
         try
         {
            if (setImage)
            {
               if (!_owner.Owner.MyEngine.UseThunkServer)
                  SetImageToEngine();
            }
            // Zoning runs on a deskewed image; the deskew pass is skipped only when _isDeskewed is
            // already set.
            if (!_isDeskewed)
               InternalAutoPreprocess(OcrAutoPreprocessPageCommand.Deskew, callbackHelper, false);
            ZonesHelper.AutoZone(_owner.Owner.MyEngine, _himage, zoneParser, fillMethod);
            // Engine zones are read into _zones using the page resolution and the requested
            // zonesUnit, after which the collection's zone indices are updated.
            ZonesHelper.FindZones(_owner.Owner.MyEngine, _zones, _pageProps.DpiX, _pageProps.DpiY, zonesUnit);
            ((OcrZoneCollection)_zones).UpdateZoneIndicies();
         }
         finally
         {
            if (setImage)
               callbackHelper.EndPage();
         }
      }
      /// <summary>
      /// Same single-page progress bracketing as AutoPreprocess; the internal overload is asked to
      /// set the image and bracket the page.
      /// </summary>
      public virtual void AutoZone(OcrZoneParser zoneParser, OcrZoneFillMethod fillMethod, LogicalUnit zonesUnit, OcrProgressCallback callback)
      {
         CheckIfOk();

         int engineIndex = _owner.IndexOf(this);
         ProgressCallbackHelper callbackHelper = new ProgressCallbackHelper();
         callbackHelper.Start(_owner.Owner.MyEngine, _owner.Owner, callback, engineIndex, engineIndex);
         try
         {
            AutoZone(zoneParser, fillMethod, zonesUnit, callbackHelper, true);
         }
         finally
         {
            callbackHelper.Stop(_owner.Owner.MyEngine, _owner.Owner);
         }
      }
      /// <summary>
      /// Automatic parser, default fill method, zones in pixels.
      /// </summary>
      public virtual void AutoZone(OcrProgressCallback callback)
      {
         AutoZone(OcrZoneParser.Auto, OcrZoneFillMethod.Default, LogicalUnit.Pixel, callback);
      }

      public virtual void UpdateFillMethod()
      {
      }

      public virtual OcrZoneFillMethod DetectFillMethod()
      {
         return OcrZoneFillMethod.Default;
      }

      /// <summary>
      /// pageNumber must be at least 1, and ZoneFileFunctions picks the collection with that
      /// PageNumber via First, so a missing page throws; zones are cleared before loading, so a
      /// failed load leaves the page without zones.
      /// </summary>
      public virtual void LoadZones(System.IO.Stream stream, int pageNumber)
      {
         if (stream == null)
            throw new ArgumentNullException("stream");
         if (pageNumber < 1)
            throw new ArgumentOutOfRangeException("pageNumber", pageNumber, "Must be a value equals to or greater than 1");
         CheckIfOk();

         this.Zones.Clear();
         IOcrZoneCollection loadedZones = ZoneFileFunctions.LoadZones(this, null, stream, pageNumber);
         ClearAndCopyZones(loadedZones);
      }
      public virtual void LoadZones(string fileName, int pageNumber)
      {
         if (fileName == null)
            throw new ArgumentNullException("fileName");
         if (pageNumber < 1)
            throw new ArgumentOutOfRangeException("pageNumber", pageNumber, "Must be a value equals to or greater than 1");
         CheckIfOk();

         this.Zones.Clear();
         IOcrZoneCollection loadedZones = ZoneFileFunctions.LoadZones(this, fileName, null, pageNumber);
         ClearAndCopyZones(loadedZones);
      }
      /// <summary>
      /// Without a page number the first collection read is used, and existing zones are not
      /// cleared before the load.
      /// </summary>
      public virtual void LoadZones(System.IO.Stream stream)
      {
         if (stream == null)
            throw new ArgumentNullException("stream");
         CheckIfOk();

         IOcrZoneCollection loadedZones = ZoneFileFunctions.LoadZones(this, null, stream);
         ClearAndCopyZones(loadedZones);
      }
      public virtual void LoadZones(string fileName)
      {
         if (fileName == null)
            throw new ArgumentNullException("fileName");
         CheckIfOk();

         IOcrZoneCollection loadedZones = ZoneFileFunctions.LoadZones(this, fileName, null);
         ClearAndCopyZones(loadedZones);
      }
      /// <summary>
      /// pageNumber must be at least 1 and is passed with the zones to the XML writer.
      /// </summary>
      public virtual void SaveZones(System.IO.Stream stream, int pageNumber)
      {
         if (stream == null)
            throw new ArgumentNullException("stream");
         if (pageNumber < 1)
            throw new ArgumentOutOfRangeException("pageNumber", pageNumber, "Must be a value equals to or greater than 1");

         CheckIfOk();

         ZoneFileFunctions.SaveZones(null, stream, _zones, pageNumber);
      }
      public virtual void SaveZones(string fileName, int pageNumber)
      {
         if (fileName == null)
            throw new ArgumentNullException("fileName");
         if (pageNumber < 1)
            throw new ArgumentOutOfRangeException("pageNumber", pageNumber, "Must be a value equals to or greater than 1");

         CheckIfOk();

         ZoneFileFunctions.SaveZones(fileName, null, _zones, pageNumber);
      }
      public virtual void SaveZones(System.IO.Stream stream)
      {
         if (stream == null)
            throw new ArgumentNullException("stream");
         CheckIfOk();

         ZoneFileFunctions.SaveZones(null, stream, _zones);
      }
      public virtual void SaveZones(string fileName)
      {
         if (fileName == null)
            throw new ArgumentNullException("fileName");
         CheckIfOk();

         ZoneFileFunctions.SaveZones(fileName, null, _zones);
      }
      /// <summary>
      /// Recognition uses the same single-page progress bracketing; InternalRecognize does the
      /// work.
      /// </summary>
      public virtual void Recognize(OcrProgressCallback callback)
      {
         CheckIfOk();

         int engineIndex = _owner.IndexOf(this);
         ProgressCallbackHelper callbackHelper = new ProgressCallbackHelper();
         callbackHelper.Start(_owner.Owner.MyEngine, _owner.Owner, callback, engineIndex, engineIndex);
         try
         {
            InternalRecognize(callbackHelper);
         }
         finally
         {
            callbackHelper.Stop(_owner.Owner.MyEngine, _owner.Owner);
         }
      }
      /// <summary>
      /// Returns null if the page is still unrecognized after Recognize, an empty string when there
      /// is no text buffer, otherwise the buffer decoded as UTF-16: a length of 10 bytes yields 5
      /// characters.
      /// </summary>
      public virtual unsafe string RecognizeText(OcrProgressCallback callback)
      {
         this.Recognize(callback);
         string text = null;
         if (_isRecognized)
         {
            if (_recognitionData != IntPtr.Zero)
               text = new string((sbyte*)_recognitionData.ToPointer(), 0, _recognitionDataLength, Encoding.Unicode);
            else
               text = String.Empty;
         }
         return text;
      }
      /// <summary>
      /// Rebuilds the stored characters into new per-zone collections numbered by enumeration
      /// position. A zone with no characters gets no collection, yet the counter still advances, so
      /// later zones keep their position: zones holding 3, 0 and 2 characters give collections 0
      /// and 2. Returns null when no characters are stored.
      /// </summary>
      public virtual IOcrPageCharacters GetRecognizedCharacters()
      {
         CheckIfOk();

         if (!IsRecognized) throw new InvalidOperationException("Page is not recognized. You must call Recognize first before calling this method");

         IOcrPageCharacters pageChars = _pageCharacters;
         if (pageChars == null)
            return null;

         int zoneIndex = 0;
         Dictionary<int, IOcrZoneCharacters> dict = new Dictionary<int, IOcrZoneCharacters>();
         foreach (IOcrZoneCharacters zoneChars in pageChars)
         {
            foreach (OcrCharacter ch in zoneChars)
            {
               IOcrZoneCharacters recognizedCharacters;
               if (dict.ContainsKey(zoneIndex))
                  recognizedCharacters = dict[zoneIndex];
               else
               {
                  recognizedCharacters = new OcrZoneCharacters(zoneIndex);
                  dict.Add(zoneIndex, recognizedCharacters);
               }
               recognizedCharacters.Add(ch);
            }
            zoneIndex++;
         }

         List<IOcrZoneCharacters> zoneCharsList = new List<IOcrZoneCharacters>();
         foreach (KeyValuePair<int, IOcrZoneCharacters> entry in dict)
         {
            zoneCharsList.Add(entry.Value);
         }

         OcrPageCharacters pageCharacters = new OcrPageCharacters(this, zoneCharsList);

         //Check for marks
         OmrHelper marksHelper = new OmrHelper();
         return marksHelper.GetRecognizedCharacters(this, pageCharacters);
      }
      /// <summary>
      /// Keeps the caller's zone collections by reference, skipping empty ones, and flags each
      /// zone's last character as end of word, line and zone so BuildZoneWords always closes a
      /// final word and line; the caller's collections are changed in place.
      /// </summary>
      public virtual void SetRecognizedCharacters(IOcrPageCharacters pageCharacters)
      {
         if (pageCharacters == null)
            throw new ArgumentNullException("pageCharacters");
         CheckIfOk();

         if (!IsRecognized) throw new InvalidOperationException("Page is not recognized. You must call Recognize first before calling this method");

         // Cleared first, so if enumeration throws the page is left with no characters.
         _pageCharacters = null;
         List<IOcrZoneCharacters> zones = new List<IOcrZoneCharacters>();
         foreach (IOcrZoneCharacters zoneChars in pageCharacters)
         {
            if (zoneChars.Count <= 0)
               continue;

            zones.Add(zoneChars);

            // The modified copy is stored back through the indexer.
            OcrCharacter chTemp = zoneChars[zoneChars.Count - 1];
            chTemp.Position |= OcrCharacterPosition.EndOfWord | OcrCharacterPosition.EndOfLine | OcrCharacterPosition.EndOfZone;
            zoneChars[zoneChars.Count - 1] = chTemp;
         }
         _pageCharacters = new OcrPageCharacters(this, zones);
      }
      /// <summary>
      /// Zones are created only after InitializeFromProperties has run.
      /// </summary>
      internal unsafe OcrPage(OcrPageCollection owner, PagesHelper.PageProperties pageProperties)
      {
         _owner = owner;
         _himage = null;
         this.InitializeFromProperties(pageProperties);
         _zones = new OcrZoneCollection(this);
      }
      private OcrPage()
      {
      }
      internal unsafe TH_IMAGE_T* HImage
      {
         get { return _himage; }
      }
      internal OcrPageCollection Owner
      {
         get { return _owner; }
      }
      /// <summary>
      /// A page with no owning collection throws here; otherwise the collection performs its own
      /// check, which may also throw.
      /// </summary>
      internal void CheckIfOk()
      {
         OcrPageCollection pageCollection = this._owner;
         if (pageCollection == null)
            throw new InvalidOperationException("Page is not part of a valid OCR engine");
         pageCollection.CheckIfOk();
      }

      /// <summary>
      /// Runs default automatic zoning in pixels inside a BeginPage/EndPage pair and returns false
      /// when the progress callback cancelled.
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      internal bool InternalAutoZone(ProgressCallbackHelper callbackHelper)
      {
         CheckIfOk();
         callbackHelper.BeginPage();
         try
         {
            AutoZone(OcrZoneParser.Auto, OcrZoneFillMethod.Default, LogicalUnit.Pixel, callbackHelper, true);
         }
         finally
         {
            callbackHelper.EndPage();
         }
         return !callbackHelper.IsCanceled;
      }
      /// <summary>
      /// The buffer size given to the engine is LineSize times Height: 2480 bytes per line by 3508
      /// lines gives 8,699,840 bytes.
      /// </summary>
      internal unsafe void SetImageToEngine()
      {
         TH_IMAGE_T* image = _himage;
         int imageSize = image->LineSize * image->Height;
         ExceptionHelper.Check(OCRAPI.L_OCRSetImageEx(_owner.Owner.MyEngine.THHelper, _owner.Owner.MyEngine.OcrHandle, image, imageSize));
      }
      /// <summary>
      /// Pushes all zones to the engine, converting at this page's resolution.
      /// </summary>
      internal void SetZonesToEngine()
      {
         ZonesHelper.UpdateAllZonesToEngine(_owner.Owner.MyEngine, _zones, this.DpiX, this.DpiY);
      }
      /// <summary>
      /// Characters accumulate codes and union their pixel bounds until one flagged EndOfWord
      /// closes the word, which takes that character's font size and baseline. Characters after the
      /// last EndOfWord are not emitted, and a zone with no complete word returns null, not an
      /// empty list.
      /// </summary>
      private List<MyWord> BuildZoneWords(IOcrZoneCharacters zoneCharacters, int dpiX, int dpiY)
      {
         MyWord word;
         List<MyWord> textWords;
         StringBuilder chars = new StringBuilder();
         LeadRect wordBounds = LeadRect.Empty;
         int lineIndex = 0;
         textWords = new List<MyWord>();
         foreach (OcrCharacter ch in zoneCharacters)
         {
            chars.Append(ch.Code);
            if (wordBounds.IsEmpty)
            {
               wordBounds = ch.Bounds.ToRectangle(dpiX, dpiY);
            }
            else
            {
               LeadRect charRectangle = ch.Bounds.ToRectangle(dpiX, dpiY);
               wordBounds = LeadRect.Union(wordBounds, charRectangle);
            }
            if ((ch.Position & OcrCharacterPosition.EndOfWord) == OcrCharacterPosition.EndOfWord)
            {
               word = new MyWord();
               word.Text = chars.ToString();
               word.WordBounds = wordBounds;
               word.FontSize = ch.FontSize;
               // LineIndex counts EndOfLine flags seen before this word; a word that itself ends a
               // line still gets the old index.
               word.LineIndex = lineIndex;
               word.Baseline = (int)ch.Base.Value;
               textWords.Add(word);
               chars.Remove(0, chars.Length);
               wordBounds = LeadRect.Empty;
            }
            if ((ch.Position & OcrCharacterPosition.EndOfLine) == OcrCharacterPosition.EndOfLine)
            {
               lineIndex++;
            }
         }
         if (textWords.Count > 0) return textWords;
         else return null;
      }
      /// <summary>
      /// Sizes a zone's words in three passes: per line it measures the joined text, then averages
      /// sizes of words at similar heights, then copies each word's size and pixel bounds onto its
      /// characters. zoneWords must come from zoneCharacters in order, because the running sum of
      /// word text lengths is used as the index of each word's last character.
      /// </summary>
      private unsafe void SetWordsFontAttributes(HDC__* hDC, OcrPageCollection owner, IOcrZoneCharacters zoneCharacters, List<MyWord> zoneWords, int minDpi, int dpiX, int dpiY)
      {
         int wordIndex;
         int initialFontSize;
         double finalFontSize;
         int index, i, j;
         bool diff = false;
         MyWord tmpWord;

         int firstWordIndex = 0;
         int totalChars = 0;
         StringBuilder wordValue = new StringBuilder();
         LeadRect lineBounds = LeadRect.Empty;
         diff = false;
         wordIndex = -1;
         int k = 0;
         // First pass: words gather until one's last character carries EndOfLine, or until a
         // height gap of more than 29 pixels between a word and the next has been seen; each
         // gathered group is then sized together.
         if (k < zoneWords.Count)
         {
            do
            {
               tmpWord = zoneWords[k];
               if (k + 1 < zoneWords.Count)
               {
                  int shorterHeight;
                  if (zoneWords[k].WordBounds.Height < zoneWords[k + 1].WordBounds.Height)
                     shorterHeight = zoneWords[k].WordBounds.Height;
                  else
                     shorterHeight = zoneWords[k + 1].WordBounds.Height;
                  int tallerHeight;
                  if (zoneWords[k].WordBounds.Height > zoneWords[k + 1].WordBounds.Height)
                     tallerHeight = zoneWords[k].WordBounds.Height;
                  else
                     tallerHeight = zoneWords[k + 1].WordBounds.Height;
                  if (tallerHeight - shorterHeight > 29)
                  {
                     diff = true;
                  }
               }
               k++;
               wordIndex++;
               wordValue.Append(tmpWord.Text);
               totalChars += tmpWord.Text.Length;
               if (lineBounds.IsEmpty)
               {
                  lineBounds = tmpWord.WordBounds;
               }
               else
               {
                  lineBounds = LeadRect.Union(lineBounds, tmpWord.WordBounds);
               }
               if (!diff)
               {
                  OcrCharacter tmpChar = zoneCharacters[totalChars - 1];
                  if ((tmpChar.Position & OcrCharacterPosition.EndOfLine) != OcrCharacterPosition.EndOfLine)
                  {
                     // A space separates words in the measured text unless the word is itself a
                     // single space.
                     if (tmpWord.Text != " ")
                     {
                        wordValue.Append(" ");
                     }
                     continue;
                  }
               }
               // A result of 0 from GetLineWordsInitialFontSize falls back to a height-based size
               // per word.
               initialFontSize = this.GetLineWordsInitialFontSize(hDC, wordValue.ToString(), lineBounds, minDpi);
               j = firstWordIndex;
               if (firstWordIndex <= wordIndex)
               {
                  do
                  {
                     zoneWords[j].InsertionPointTop = zoneWords[j].WordBounds.Top;
                     if (initialFontSize == 0)
                     {
                        double dpiNumber;
                        // Fallback is height × 100 / minDpi, or × 72 when DpiX and DpiY differ by
                        // more than 50: a 40-pixel word at 300 dpi on both axes gives 13.33, cast
                        // to 13 before TruncateValue.
                        if (System.Math.Abs(dpiX - dpiY) > 50)
                           dpiNumber = 72;
                        else
                           dpiNumber = 100;
                        finalFontSize = (int)(zoneWords[j].WordBounds.Height * dpiNumber / minDpi);
                        zoneWords[j].FontSize = Helper.TruncateValue(finalFontSize);
                     }
                     else
                        zoneWords[j].FontSize = initialFontSize;

                     // Measured or fallback, each size is then adjusted per word by
                     // RescaleWordsFontSize.
                     zoneWords[j].FontSize = this.RescaleWordsFontSize(hDC, zoneWords[j], zoneWords[j].FontSize, minDpi);
                     j++;
                  }
                  while (j <= wordIndex);
               }
               // The next group starts after the last word handled, and the accumulators reset.
               firstWordIndex = wordIndex + 1;
               wordValue.Remove(0, wordValue.Length);
               lineBounds = LeadRect.Empty;
               diff = false;
            }
            while (k < zoneWords.Count);
         }
         // Second pass: the same end-of-line test splits words into groups whose sizes
         // RefineWordsFontSize evens out; i holds the group's first word index.
         i = 0;
         wordIndex = -1;
         totalChars = 0;

         foreach (MyWord word in zoneWords)
         {
            wordIndex++;
            totalChars += word.Text.Length;
            if (i + 1 < zoneWords.Count)
            {
               int shorterHeight;
               if (zoneWords[i].WordBounds.Height < zoneWords[i + 1].WordBounds.Height)
                  shorterHeight = zoneWords[i].WordBounds.Height;
               else
                  shorterHeight = zoneWords[i + 1].WordBounds.Height;
               int tallerHeight;
               if (zoneWords[i].WordBounds.Height > zoneWords[i + 1].WordBounds.Height)
                  tallerHeight = zoneWords[i].WordBounds.Height;
               else
                  tallerHeight = zoneWords[i + 1].WordBounds.Height;
               if (tallerHeight - shorterHeight > 29)
               {
                  diff = true;
               }
               // Ensure sharing baseline chars to have the same top in case of having a line with smaller size
               int wordTop = zoneWords[i].WordBounds.Top;
               int nextWordTop = zoneWords[i + 1].WordBounds.Top;
               double valueToCompare = System.Math.Abs(wordTop - nextWordTop);
               if (zoneWords[i].Baseline == zoneWords[i + 1].Baseline && valueToCompare > 50)
               {
                  zoneWords[i].WordBounds.Y = zoneWords[i + 1].WordBounds.Y;
               }
            }
            if (!diff)
            {
               OcrCharacter tmpChar = zoneCharacters[totalChars - 1];
               if ((tmpChar.Position & OcrCharacterPosition.EndOfLine) != OcrCharacterPosition.EndOfLine)
               {
                  continue;
               }
            }
            RefineWordsFontSize(zoneWords, i, wordIndex);
            i = wordIndex + 1;
            diff = false;
         }

         // Third pass: index is the offset of each word's first character; all its characters
         // receive the word's font size and its pixel bounds, losing their own rectangles.
         index = 0;
         foreach (MyWord word in zoneWords)
         {
            j = index;
            if (index < word.Text.Length + index)
            {
               do
               {
                  OcrCharacter tmpChar = zoneCharacters[j];
                  tmpChar.FontSize = word.FontSize;
                  LogicalRectangle rect = LogicalRectangle.FromLTRB(word.WordBounds.Left, word.WordBounds.Top, word.WordBounds.Right, word.WordBounds.Bottom, LogicalUnit.Pixel);
                  tmpChar.Bounds = rect;
                  zoneCharacters[j] = tmpChar;
                  j++;
               }
               while (j < word.Text.Length + index);
            }
            index += word.Text.Length;
         }
      }

      /// <summary>
      /// Single-character punctuation first borrows size and top from a neighbour; words are then
      /// sorted by InsertionPointTop, largest first, and runs whose tops lie within 50 pixels of
      /// the run's first word share the truncated average size. Example: tops 300, 280, 200 with
      /// sizes 12, 10, 14 form the run {300, 280} averaging 22 / 2 = 11, while the 200 word is
      /// never reached and keeps 14.
      /// </summary>
      private void RefineWordsFontSize(List<MyWord> words, int firstWordIndex, int lastWordIndex)
      {
         List<LineWords> linesList = new List<LineWords>();
         for (int i = firstWordIndex ; i <= lastWordIndex ; i++)
         {
            if (words[i].Text.Length == 1)// current word contains one character
            {
               this.FindPunctuationsBestLowRectangleFontSize(words, i, firstWordIndex, lastWordIndex);
            }
            LineWords tmp = new LineWords();
            int insertionPointTop = words[i].InsertionPointTop;
            tmp.Word = words[i].Text;
            tmp.WordIndex = i;
            tmp.Value = insertionPointTop;
            linesList.Add(tmp);
         }
         if (linesList.Count > 1)
         {
            _sortAscending = false;
            linesList.Sort(MySortFunction);
            for (int i = 0 ; i < linesList.Count - 1 ; i++)
            {
               int lastWord = i + 1;
               LineWords previousLine = linesList[i];
               int total = words[previousLine.WordIndex].FontSize;
               while (lastWord < linesList.Count)
               {
                  LineWords curLine = linesList[lastWord];
                  // Membership is measured against the run's first word, not the previous one, so
                  // a run spans at most 50 pixels of tops.
                  if (previousLine.Value - curLine.Value > 50)
                     break;
                  total += words[curLine.WordIndex].FontSize;
                  lastWord++;
               }
               double minFontSize = Helper.TruncateValue((double)total / (lastWord - i));
               int j = i;
               while (j < lastWord)
               {
                  LineWords tmp = linesList[j];
                  words[tmp.WordIndex].FontSize = (int)minFontSize;
                  j++;
               }
               // Resume after the run; the loop increment moves i to lastWord.
               i = lastWord - 1;
            }
         }
      }

      /// <summary>
      /// When a single-character word is one of the listed marks and the group has more than one
      /// word, it copies font size and insertion top from the next word that is not the same mark.
      /// Example: '.', '.', 'abc' at 0–2 with wordIndex 0: j stops at 2 and 'abc' supplies the
      /// values. The scan stops at lastWordIndex, so a mark there copies from itself.
      /// </summary>
      private void FindPunctuationsBestLowRectangleFontSize(List<MyWord> words, int wordIndex, int firstWordIndex, int lastWordIndex)
      {
         char[] punctuations = { '"', '\'', '*', '^', '_', '-', '=', '.', '`', '°', '·', '¡', '¡' , '٠'};// List of punctuations
         for (int k = 0; k < punctuations.Length; k++)
         {
            if (!words[wordIndex].Text.Equals(punctuations[k].ToString()))
               continue;
            if (firstWordIndex != lastWordIndex)
            {
               if (wordIndex <= lastWordIndex)
               {
                  int j = wordIndex + 1;
                  if (j < lastWordIndex)
                  {
                     do
                     {
                        if (!words[j].Text.Equals(punctuations[k].ToString()))
                           break;
                        j++;
                     }
                     while (j < lastWordIndex);
                  }
                  if (j > lastWordIndex)
                     j = lastWordIndex;
                  words[wordIndex].FontSize = words[j].FontSize;
                  words[wordIndex].InsertionPointTop = words[j].InsertionPointTop;
               }
               else
               {
                  int j = wordIndex - 1;
                  if (j >= firstWordIndex)
                  {
                     do
                     {
                        if (!words[j].Text.Equals(punctuations[k].ToString()))
                           break;
                        j--;
                     }
                     while (j >= firstWordIndex);
                  }

                  if (j < firstWordIndex)
                  {
                     j = firstWordIndex;
                  }
                  words[wordIndex].FontSize = words[j].FontSize;
                  words[wordIndex].InsertionPointTop = words[j].InsertionPointTop;
               }
            }
            break;
         }
      }

      /// <summary>
      /// Equal values return 0; otherwise order follows the shared _sortAscending flag, descending
      /// when it is false.
      /// </summary>
      private static int MySortFunction(LineWords x, LineWords y)
      {
         int val = x.Value;
         if (val.CompareTo(y.Value) == 0)
         {
            return 0;
         }

         if (_sortAscending)
         {
            return x.Value.CompareTo(y.Value);
         }
         return y.Value.CompareTo(x.Value);
      }

      internal RasterImage GetProcessingRasterImage()
      {
         return GetRasterImage();
      }

      internal IntPtr RecognitionData
      {
         get { return _recognitionData; }
      }
      internal int RecognitionDataLength
      {
         get { return _recognitionDataLength; }
      }
      internal IOcrPageCharacters PageCharacters
      {
         get { return _pageCharacters; }
         set { _pageCharacters = value; }
      }
   }
}
