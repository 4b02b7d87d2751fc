/*
 * Holds the ordered list of OCR pages for one document and keeps it in step with the engine's own
 * pages. Image sources (URI, stream, file, DIB) are loaded through the owning document's
 * RasterCodecs into one multipage RasterImage, and every insertion ends in InsertPages(image),
 * which checks the page ranges, drives a progress helper and adds pages one by one through
 * InternalAddPage. Removal deletes the engine page before the list entry goes. Preprocessing,
 * zoning and recognition share one range rule where -1 as last index means the last page, and stop
 * early when the progress callback cancels. Export gathers the pages' images back into one
 * RasterImage.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;

using Leadtools.Forms.Ocr.Arabic.Internal;

using Leadtools.Forms.DocumentWriters;
using Leadtools.Codecs;

namespace Leadtools.Forms.Ocr.Arabic
{
   public class OcrPageCollection
      : MarshalByRefObject, IOcrPageCollection
   {
      /// <summary>
      /// The order of _list is the document's page order, and its indexes are the pageIndex values
      /// used throughout this class.
      /// </summary>
      private System.Collections.Generic.List<IOcrPage> _list;
      private OcrDocument _owner;
      /// <summary>
      /// InternalAddPage sets this for each page it creates and GetLastPageInserted reads and
      /// clears it, which is how the single-page add and insert methods return their page.
      /// </summary>
      private IOcrPage _lastPageInserted;

      #region IList<IOcrPage> Members

      void System.Collections.Generic.IList<IOcrPage>.Insert(int index, IOcrPage item)
      {
         throw new NotImplementedException();
      }

      public virtual int IndexOf(IOcrPage page)
      {
         CheckIfOk();

         if (page == null)
            throw new ArgumentNullException("page");

         return _list.IndexOf(page);
      }

      #endregion

      #region RemoveAt
      /// <summary>
      /// Goes through Remove so the engine page is deleted too; an index outside the list throws
      /// from the List indexer.
      /// </summary>
      public virtual void RemoveAt(int index)
      {
         CheckIfOk();

         IOcrPage p = _list[index];
         this.Remove(p);
      }
      #endregion

      #region Indexer
      /// <summary>
      /// An index at or past Count gives null instead of throwing; a negative index still throws
      /// from the underlying List.
      /// </summary>
      public virtual IOcrPage this[int index]
      {
         get
         {
            CheckIfOk();

            if (index >= _list.Count)
               return null;

            return _list[index];
         }
         set
         {
            throw new NotImplementedException("Use AddPage or InsertPage instead");
         }
      }
      #endregion

      #region ICollection<IOcrPage> Members

      void System.Collections.Generic.ICollection<IOcrPage>.Add(IOcrPage item)
      {
         throw new NotImplementedException();
      }

      public virtual void CopyTo(IOcrPage[] array, int arrayIndex)
      {
         throw new NotImplementedException();
      }

      #endregion

      #region Clear
      /// <summary>
      /// Removes from the front one page at a time so each page goes through Remove and its engine
      /// page is deleted; Count re-checks the engine on every pass.
      /// </summary>
      public virtual void Clear()
      {
         if (this.Count > 0)
         {
            do
            {
               this.RemoveAt(0);
            }
            while (this.Count > 0);
         }
      }
      #endregion

      #region Contains
      [return: MarshalAs(UnmanagedType.U1)]
      public virtual bool Contains(IOcrPage page)
      {
         CheckIfOk();

         if (page == null)
            throw new ArgumentNullException("page");

         return _list.Contains(page);
      }
      #endregion

      #region Count
      public virtual int Count
      {
         get
         {
            CheckIfOk();
            return _list.Count;
         }
      }
      #endregion

      #region IsReadOnly
      public virtual bool IsReadOnly
      {
         [return: MarshalAs(UnmanagedType.U1)]
         get
         {
            return false;
         }
      }
      #endregion

      #region Remove
      /// <summary>
      /// A page that is not in this collection gives false without any engine call.
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public virtual bool Remove(IOcrPage page)
      {
         if (page == null)
            throw new ArgumentNullException("page");

         CheckIfOk();

         if (!_list.Contains(page))
            return false;

         // The engine deletion takes the concrete OcrPage, so the page must cast; any other
         // IOcrPage raises ArgumentNullException here.
         OcrPage ocrPage = page as OcrPage;
         if (ocrPage == null)
            throw new ArgumentNullException("page");

         // Remove it from the engine
         PagesHelper.DeleteEnginePage(_owner.MyEngine, Owner, ocrPage);

         // Engine page first, then the page is detached, then the list entry is removed; if the
         // engine deletion throws, the list still holds the page.
         ocrPage.ResetOwner();

         return _list.Remove(page);
      }
      #endregion

      #region GetEnumerator
      /// <summary>
      /// The enumerator reads through the public indexer, so each step checks again that the engine
      /// is started.
      /// </summary>
      public virtual System.Collections.Generic.IEnumerator<IOcrPage> GetEnumerator()
      {
         return new OcrPageCollectionEnumerator(this);
      }
      #endregion

      #region IEnumerable Members

      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
         return new OcrPageCollectionEnumerator(this);
      }
      #endregion

      #region "Add" calls "Insert"
      /// <summary>
      /// Loads only page 1 of the source and returns that page through _lastPageInserted.
      /// </summary>
      public virtual IOcrPage AddPage(Uri uri, OcrProgressCallback callback)
      {
         this.InsertPages(
            -1,     // Always add the pages
            uri,
            1, 1,
            callback);

         return GetLastPageInserted();
      }

      public virtual IOcrPage AddPage(Stream stream, OcrProgressCallback callback)
      {
         this.InsertPages(
            -1,     // Always add the pages
            stream,
            1, 1,
            callback);

         return GetLastPageInserted();
      }

      public virtual IOcrPage AddPage(string fileName, OcrProgressCallback callback)
      {
         this.InsertPages(
            -1,     // Always add the pages
            fileName,
            1, 1,
            callback);

         return GetLastPageInserted();
      }

      /// <summary>
      /// The image's current page (image.Page) is both first and last, so exactly that page is
      /// added; with Page 3 of a 5-page image only page 3 is inserted.
      /// </summary>
      public virtual IOcrPage AddPage(Leadtools.RasterImage image, OcrProgressCallback callback)
      {
         if (image == null)
            throw new ArgumentNullException("image");

         this.InsertPages(
            -1,   // Always add the pages
            image,
            image.Page,
            image.Page,
            callback);

         return GetLastPageInserted();
      }

      public virtual IOcrPage AddDib(IntPtr dib, OcrProgressCallback callback)
      {
         return this.InsertDib(-1, dib, callback);
      }

      // Multiple pages
      public virtual void AddPages(
          Uri uri,
          int imageFirstPageNumber, int imageLastPageNumber,
         OcrProgressCallback callback)
      {
         // A pageIndex of -1 makes InsertPages append after the current last page.
         this.InsertPages(-1,     // Always add the pages
            uri,
            imageFirstPageNumber, imageLastPageNumber,
            callback);
      }

      public virtual void AddPages(
         Stream stream,
         int imageFirstPageNumber, int imageLastPageNumber,
         OcrProgressCallback callback)
      {
         this.InsertPages(-1,     // Always add the pages
            stream,
            imageFirstPageNumber, imageLastPageNumber,
            callback);
      }

      public virtual void AddPages(
         string fileName,
         int imageFirstPageNumber, int imageLastPageNumber,
         OcrProgressCallback callback)
      {
         this.InsertPages(-1,   // Always add the pages
            fileName,
            imageFirstPageNumber, imageLastPageNumber,
            callback);
      }

      public virtual void AddPages(
          Leadtools.RasterImage image,
          int imageFirstPageNumber, int imageLastPageNumber,
          OcrProgressCallback callback)
      {
         this.InsertPages(-1, // Always add the pages
            image,
            imageFirstPageNumber, imageLastPageNumber,
            callback);
      }
      #endregion

      #region InsertXXX
      public virtual IOcrPage InsertPage(
          int pageIndex,
          Uri uri,
          OcrProgressCallback callback)
      {
         this.InsertPages(
            pageIndex,
            uri,
            1, 1,
            callback);

         return GetLastPageInserted();
      }

      public virtual IOcrPage InsertPage(
         int pageIndex,
         Stream stream,
         OcrProgressCallback callback)
      {
         this.InsertPages(
            pageIndex,
            stream,
            1, 1,
            callback);

         return GetLastPageInserted();
      }

      public virtual IOcrPage InsertPage(
         int pageIndex,
         string fileName,
         OcrProgressCallback callback)
      {
         this.InsertPages(
            pageIndex,
            fileName,
            1, 1,
            callback);
          
         return GetLastPageInserted();
      }

      public virtual IOcrPage InsertPage(
         int pageIndex,
         Leadtools.RasterImage image,
         OcrProgressCallback callback)
      {
         if (image == null)
            throw new ArgumentNullException("image");

         this.InsertPages(
            pageIndex,
            image,
            image.Page,
            image.Page,
            callback);

         return GetLastPageInserted();
      }

      public virtual IOcrPage InsertDib(
          int pageIndex,
          IntPtr dib,
          OcrProgressCallback callback)
      {
         if (dib == IntPtr.Zero)
            throw new ArgumentNullException("dib");

         CheckIfOk();

         int count = this.Count;

         // -1 maps to Count, meaning append; 0..Count are accepted, with Count placing the page
         // last. The checks come before FromDib so a bad index creates no image.
         if (pageIndex == -1)
            pageIndex = count;

         if (pageIndex < 0)
            throw new ArgumentOutOfRangeException("pageIndex", pageIndex, "Must be a value between 0 and " + count);

         if (pageIndex > count) // This way it can be inserted after the last page
            throw new ArgumentOutOfRangeException("pageIndex", pageIndex, "Must be a value between 0 and " + count);
 
         // The image made from the DIB is disposed in the finally after its page has been
         // inserted; the return value is read before that disposal runs.
         RasterImage image = Leadtools.RasterImage.FromDib(dib);

         try
         {
            InsertPages(pageIndex, image, 1, -1, callback);

            return GetLastPageInserted();
         }
         finally
         {
            Helper.Dispose(image);
         }
      }

      // Multiple pages
      public virtual void InsertPages(
          int pageIndex,
          Uri uri,
          int imageFirstPageNumber, int imageLastPageNumber,
          OcrProgressCallback callback)
      {
         if (uri == null)
            throw new ArgumentNullException("uri");

         CheckIfOk();          

         // Refreshes the document codecs' options from the engine, when enabled, before loading.
         this._owner.PrepareRasterCodecs();

         // Only pages imageFirstPageNumber..imageLastPageNumber are loaded into one image, so the
         // call below passes 1..-1 to insert all of them; pages 3..5 of a file become image pages
         // 1..3.
         Leadtools.RasterImage image = _owner.RasterCodecsInstance.Load(
             uri,
             0,
             CodecsLoadByteOrder.BgrOrGray,
             imageFirstPageNumber,
             imageLastPageNumber);
         
         try
         {
             InsertPages(pageIndex, image, 1, -1, callback);
         }
         finally
         {
            // The loaded image exists only for this call and is disposed even when insertion
            // throws or is canceled.
            Helper.Dispose(image);
         }
      }

      public virtual void InsertPages(
         int pageIndex,
         Stream stream,
         int imageFirstPageNumber, int imageLastPageNumber, // Multiple pages
         OcrProgressCallback callback)
      {
         if (stream == null)
            throw new ArgumentNullException("stream");

         CheckIfOk();

         this._owner.PrepareRasterCodecs();

         Leadtools.RasterImage image = _owner.RasterCodecsInstance.Load(
             stream,
             0,
             CodecsLoadByteOrder.BgrOrGray,
             imageFirstPageNumber,
             imageLastPageNumber);

         try
         {
             InsertPages(pageIndex, image, 1, -1, callback);
         }
         finally
         {
            Helper.Dispose(image);
         }
      }

      public virtual void InsertPages(
         int pageIndex,
         string fileName,
         int imageFirstPageNumber, int imageLastPageNumber, // Multiple pages
         OcrProgressCallback callback)
      {
         CheckIfOk();

         if (fileName == null)
            throw new ArgumentNullException("fileName");

         this._owner.PrepareRasterCodecs();

         Leadtools.RasterImage image = _owner.RasterCodecsInstance.Load(
             fileName,
             0,
             CodecsLoadByteOrder.BgrOrGray,
             imageFirstPageNumber,
             imageLastPageNumber);
              
         try
         {
             InsertPages(pageIndex, image, 1, -1, callback);
         }
         finally
         {
            Helper.Dispose(image);
         }
      }

      public virtual void InsertPages(
         int pageIndex,
         Leadtools.RasterImage image,
         int imageFirstPageNumber, int imageLastPageNumber, // Multiple pages
         OcrProgressCallback callback)
      {
         CheckIfOk();

         if (image == null)
            throw new ArgumentNullException("image");

         int imageCount = image.PageCount;
            
         // -1 as the last page number means the image's last page; a 4-page image with 2..-1
         // inserts pages 2, 3 and 4. The checks below then need 1 <= first <= last <= PageCount.
         if (imageLastPageNumber == -1)
            imageLastPageNumber = imageCount;

         if (imageFirstPageNumber < 1)
            throw new ArgumentOutOfRangeException("imageFirstPageNumber", imageFirstPageNumber, "Must be a value between 1 and " + imageCount);
            
         if (imageLastPageNumber > imageCount)
            throw new ArgumentOutOfRangeException("imageLastPageNumber", imageLastPageNumber, "Must be a value between 1 and " + imageCount);

         if (imageLastPageNumber < 1)
            throw new ArgumentOutOfRangeException("imageLastPageNumber", imageLastPageNumber, "Must be a value between 1 and " + imageCount);

         if (imageLastPageNumber < imageFirstPageNumber)
            throw new ArgumentOutOfRangeException("imageLastPageNumber", imageLastPageNumber, "Must be a value between " + imageFirstPageNumber + " and " + imageCount);

         #region pageIndex
         // Same pageIndex rule as InsertDib: -1 appends, and Count itself is accepted so pages can
         // go after the last one.
         int count = this.Count;

         if (pageIndex == -1)
            pageIndex = count;

         if (pageIndex < 0)
            throw new ArgumentOutOfRangeException("pageIndex", pageIndex, "Must be a value between 0 and " + count);

         if (pageIndex > count) // This way it can be inserted after the last page
            throw new ArgumentOutOfRangeException("pageIndex", pageIndex, "Must be a value between 0 and " + count);
         #endregion

         OcrDocument owner = _owner;
         ProgressCallbackHelper callbackHelper = new ProgressCallbackHelper();

         // The progress range covers the destination indexes the new pages will take; pageIndex 3
         // with image pages 2..5 gives 3 - 2 + 5 = 6, so progress runs over indexes 3 to 6 for
         // four pages.
         int lastProgressIndex = pageIndex - imageFirstPageNumber + imageLastPageNumber;
         callbackHelper.Start(owner.MyEngine, owner, callback, pageIndex, lastProgressIndex);
         try
         {
            // Cancellation is checked before each page, so pages inserted before the cancel stay
            // in the collection.
            for (int imageIndex = imageFirstPageNumber; imageIndex <= imageLastPageNumber && !callbackHelper.IsCanceled; imageIndex++)
            {
                // pageIndex advances only when a page was created, keeping inserted pages
                // consecutive and in image order; a null result leaves the next page at the same
                // slot.
                if (this.InternalAddPage(image, imageIndex, pageIndex, callbackHelper) != null)
                {
                    // Move to the next page
                    pageIndex++;
                }
            }
         }
         finally
         {
            // Stop runs in the finally so the progress helper started above is closed even when a
            // page throws.
            owner = _owner;
            callbackHelper.Stop(owner.MyEngine, owner);
         }
      }
      #endregion

      #region ExportXXX
      #region Export Single Page
      public virtual void ExportPage(
         int pageIndex,
         Stream stream,
         Leadtools.RasterImageFormat format,
         int bitsPerPixel)
      {
         // A single-page export is a one-page range, written as page 1 with Overwrite.
         this.ExportPages(
            pageIndex, pageIndex,
            stream,
            format,
            bitsPerPixel,
            1, // Always starting from the first page number
            CodecsSavePageMode.Overwrite);
      }

      public virtual void ExportPage(
         int pageIndex,
         string fileName,
         Leadtools.RasterImageFormat format,
         int bitsPerPixel)
      {
         this.ExportPages(
            pageIndex, pageIndex,
            fileName,
            format,
            bitsPerPixel,
            1, // Always starting from the first page number
            CodecsSavePageMode.Overwrite);

      }

      public virtual Leadtools.RasterImage ExportPage(
         int pageIndex)
      {
         CheckIfOk();

         // The returned image belongs to the caller; nothing here disposes it.
         return ExportPages(pageIndex, pageIndex);
      }
      #endregion

      #region Exporting multiple pages
      public virtual void ExportPages(
          int firstPageIndex,
          int lastPageIndex,
          Stream stream,
          Leadtools.RasterImageFormat format,
          int bitsPerPixel,
          int firstSavePageNumber,
          CodecsSavePageMode pageMode)
      {
         CheckIfOk();

         // Options are refreshed before saving so the codecs save with the engine's settings while
         // UseEngineInstanceOptions is true.
         this._owner.PrepareRasterCodecs();

         Leadtools.RasterImage image = GetPagesFromEngine(firstPageIndex, lastPageIndex);

         try
         {
             // The gathered image holds only the requested pages, so the range 1 to -1 hands all
             // of them to Save.
             _owner.RasterCodecsInstance.Save(
                image,
                stream,
                format,
                bitsPerPixel,
                1, -1,
                firstSavePageNumber,
                pageMode);
         }
         finally
         {
            // The gathered image is disposed after saving, also when Save throws.
            Helper.Dispose(image);
         }
      }      

      public virtual void ExportPages(
         int firstPageIndex,
         int lastPageIndex,
         string fileName,
         Leadtools.RasterImageFormat format,
         int bitsPerPixel,
         int firstSavePageNumber,
         CodecsSavePageMode pageMode)
      {
         CheckIfOk();

         this._owner.PrepareRasterCodecs();

         Leadtools.RasterImage image = GetPagesFromEngine(firstPageIndex, lastPageIndex);

         try
         {
             _owner.RasterCodecsInstance.Save(
                image,
                fileName,
                format,
                bitsPerPixel,
                1, -1,
                firstSavePageNumber,
                pageMode);
         }
         finally
         {
            Helper.Dispose(image);
         }
      }   

      /// <summary>
      /// The caller owns the returned multipage image and must dispose it.
      /// </summary>
      public virtual Leadtools.RasterImage ExportPages(int firstPageIndex, int lastPageIndex)
      {
         CheckIfOk();

         return GetPagesFromEngine(firstPageIndex, lastPageIndex);
      }
      #endregion
      #endregion

      #region AutoPreprocess
      public virtual void AutoPreprocess(OcrAutoPreprocessPageCommand command, int firstPageIndex, int lastPageIndex, OcrProgressCallback callback)
      {
         CheckIfOk();

         // An empty collection throws here, whereas the overload without a range does nothing when
         // there are no pages.
         if (this.Count == 0)
            throw new InvalidOperationException("Engine contains no pages");

         int maxPageIndex = this.Count - 1;

         // -1 means up to the last page; with 5 pages, (1, -1) processes indexes 1 to 4. The
         // checks below require 0 <= first <= last <= Count - 1.
         if (lastPageIndex == -1)
            lastPageIndex = maxPageIndex;

         if (firstPageIndex < 0)
            throw new ArgumentOutOfRangeException("firstPageIndex", firstPageIndex, "Must be a value between 0 and " + maxPageIndex);

         if (lastPageIndex > maxPageIndex)
            throw new ArgumentOutOfRangeException("lastPageIndex", lastPageIndex, "Must be a value between 0 and " + maxPageIndex);

         if (lastPageIndex < 0)
            throw new ArgumentOutOfRangeException("lastPageIndex", lastPageIndex, "Must be a value between 0 and " + maxPageIndex);

         if (lastPageIndex < firstPageIndex)
            throw new ArgumentOutOfRangeException("lastPageIndex", lastPageIndex, "Must be a value between " + firstPageIndex + " and " + maxPageIndex);

         OcrDocument owner = _owner;
         ProgressCallbackHelper callbackHelper = new ProgressCallbackHelper();
         // One progress helper spans the whole range, so the callback sees progress over page
         // indexes first..last and can cancel between pages.
         callbackHelper.Start(owner.MyEngine, owner, callback, firstPageIndex, lastPageIndex);

         try
         {
            // for each page
            for (int pageIndex = firstPageIndex; pageIndex <= lastPageIndex && !callbackHelper.IsCanceled; pageIndex++)
            {
               OcrPage page = _list[pageIndex] as OcrPage;
               page.InternalAutoPreprocess(command, callbackHelper, true); // Send total progress
            }
         }
         finally
         {
            owner = _owner;
            callbackHelper.Stop(owner.MyEngine, owner);
         }
      }

      public virtual void AutoPreprocess(OcrAutoPreprocessPageCommand command, OcrProgressCallback callback)
      {
         CheckIfOk();

         // Does nothing on an empty collection instead of throwing.
         if (this.Count > 0)
            AutoPreprocess(command, 0, this._list.Count - 1, callback);
      }
      #endregion

      #region AutoZone
      public virtual void AutoZone(
         OcrZoneParser zoneParser,
         OcrZoneFillMethod fillMethod,
         Leadtools.Forms.LogicalUnit zonesUnit,
         int firstPageIndex,
         int lastPageIndex,
         OcrProgressCallback callback)
      {
         CheckIfOk();

         if (this.Count == 0)
            throw new InvalidOperationException("Engine contains no pages");

         int maxPageIndex = this.Count - 1;

         // Same range rule as AutoPreprocess: -1 becomes the last index, then 0 <= first <= last
         // <= Count - 1 must hold.
         if (lastPageIndex == -1)
            lastPageIndex = maxPageIndex;

         if (firstPageIndex < 0)
            throw new ArgumentOutOfRangeException("firstPageIndex", firstPageIndex, 
                                                  "Must be a value between 0 and " + maxPageIndex);

         if (lastPageIndex > maxPageIndex)
            throw new ArgumentOutOfRangeException("lastPageIndex", lastPageIndex, "Must be a value between 0 and " + maxPageIndex);

         if (lastPageIndex < 0)
            throw new ArgumentOutOfRangeException("lastPageIndex", lastPageIndex, 
                                                  "Must be a value between 0 and " + maxPageIndex);

         if (lastPageIndex < firstPageIndex)
            throw new ArgumentOutOfRangeException(
               "lastPageIndex", 
               lastPageIndex,
               "Must be a value between " + firstPageIndex + " and " + maxPageIndex);

         OcrDocument owner = _owner;
         ProgressCallbackHelper callbackHelper = new ProgressCallbackHelper();
         callbackHelper.Start(owner.MyEngine, owner, callback, firstPageIndex, lastPageIndex);

         try
         {
            // for each page
            for (int pageIndex = firstPageIndex; pageIndex <= lastPageIndex && !callbackHelper.IsCanceled; pageIndex++)
            {
               OcrPage page = _list[pageIndex] as OcrPage;
               // Each page zones itself with the shared progress helper, so one callback reports
               // progress for the whole range.
               page.AutoZone(
                  zoneParser,
                  fillMethod,
                  zonesUnit,
                  callbackHelper,
                  true // Send total progress
                  );
            } // for each page
         } // try
         finally
         {
            owner = _owner;
            callbackHelper.Stop(owner.MyEngine, owner);
         }
      }

      public virtual void AutoZone(OcrProgressCallback callback)
      {
         CheckIfOk();

         // Passes the default value for parser, fill method and unit, covers every page, and does
         // nothing when the collection is empty.
         if (this.Count > 0)
            this.AutoZone(default(OcrZoneParser), default(OcrZoneFillMethod), default(Leadtools.Forms.LogicalUnit), 0, this._list.Count - 1, callback);     
      }
      #endregion

      #region Fill Method

      public virtual void UpdateFillMethod(int firstPageIndex, int lastPageIndex)
      {
      }

      public virtual void UpdateFillMethod()
      {
      }
      #endregion     

      #region Recognize
      public virtual void Recognize(int firstPageIndex, int lastPageIndex, OcrProgressCallback callback)
      {
         CheckIfOk();

         if (this.Count == 0)
            throw new InvalidOperationException("Document contains no pages");

         int maxPageIndex = this.Count - 1;

         // -1 means through the last page, as in AutoPreprocess and AutoZone.
         if (lastPageIndex == -1)
            lastPageIndex = maxPageIndex;

         if (firstPageIndex < 0)
            throw new ArgumentOutOfRangeException("firstPageIndex", firstPageIndex, "Must be a value between 0 and " + maxPageIndex);

         if (lastPageIndex > maxPageIndex)
            throw new ArgumentOutOfRangeException("lastPageIndex", lastPageIndex, "Must be a value between 0 and " + maxPageIndex);

         if (lastPageIndex < 0)
            throw new ArgumentOutOfRangeException("lastPageIndex", lastPageIndex, "Must be a value between 0 and " + maxPageIndex);

         if (lastPageIndex < firstPageIndex)
            throw new ArgumentOutOfRangeException("lastPageIndex", lastPageIndex, "Must be a value between " + firstPageIndex + " and " + maxPageIndex);

         OcrDocument owner = _owner;
         ProgressCallbackHelper callbackHelper = new ProgressCallbackHelper();
         callbackHelper.Start(owner.MyEngine, owner, callback, firstPageIndex, lastPageIndex);

         try
         {
            // for each page
            for (int pageIndex = firstPageIndex; pageIndex <= lastPageIndex && !callbackHelper.IsCanceled; pageIndex++)
            {
               OcrPage page = _list[pageIndex] as OcrPage;
               // The loop checks cancellation before each page, so a cancel stops the run before
               // the next page is recognized.
               page.InternalRecognize(callbackHelper);
            }
         }
         finally
         {
            owner = _owner;
            callbackHelper.Stop(owner.MyEngine, owner);
         }
      }

      public virtual void Recognize(OcrProgressCallback callback)
      {
         CheckIfOk();
         // Unlike the AutoPreprocess and AutoZone overloads there is no empty check, so with no
         // pages this reaches the range overload and throws InvalidOperationException.
         Recognize(0, this.Count - 1, callback);
      }
      #endregion

      #region Constructor      
      internal OcrPageCollection(OcrDocument owner)
      {
         // The collection starts empty; pages enter only through InternalAddPage.
         _owner = owner;
         _list = new List<IOcrPage>();
      }
      #endregion

      #region Internal
      internal OcrDocument Owner
      {
         get
         {
            return _owner;
         }
      }

      /// <summary>
      /// A null owner throws InvalidOperationException; otherwise the owning document's engine must
      /// be started.
      /// </summary>
      internal void CheckIfOk()
      {
         OcrDocument owner = _owner;
         if (owner == null)
            throw new System.InvalidOperationException("Page collection not part of a valid document");

         owner.CheckIfOk();
      }

      #endregion

      #region Private
      /// <summary>
      /// Clearing after the read means each inserted page is handed out at most once.
      /// </summary>
      private IOcrPage GetLastPageInserted()
      {
         IOcrPage p = this._lastPageInserted;
         this._lastPageInserted = null;
         return p;
      }

      private Leadtools.RasterImage GetPagesFromEngine(int firstPageIndex, int lastPageIndex)
      {         
         CheckIfOk();

         if (this.Count == 0)
            throw new InvalidOperationException("Engine contains no pages");

         int maxPageIndex = this.Count - 1;

         if (lastPageIndex == -1)
            lastPageIndex = maxPageIndex;

         if (firstPageIndex < 0)
            throw new ArgumentOutOfRangeException("firstPageIndex", firstPageIndex, "Must be a value between 0 and " + maxPageIndex);

         if (lastPageIndex > maxPageIndex)
            throw new ArgumentOutOfRangeException("lastPageIndex", lastPageIndex, "Must be a value between 0 and " + maxPageIndex);

         if (lastPageIndex < 0)
            throw new ArgumentOutOfRangeException("lastPageIndex", lastPageIndex, "Must be a value between 0 and " + maxPageIndex);

         if (lastPageIndex < firstPageIndex)
            throw new ArgumentOutOfRangeException("lastPageIndex", lastPageIndex, "Must be a value between " + firstPageIndex + " and " + maxPageIndex);

         #region Return the image
         // The first page's image becomes the result; each later page's image is appended with
         // AddPage and then disposed, so the caller gets one multipage image with pages
         // first..last in order, e.g. indexes 1..3 give a 3-page image.
         Leadtools.RasterImage image = null;

         for (int pageIndex = firstPageIndex; pageIndex <= lastPageIndex; pageIndex++)
         {
            OcrPage pg = this._list[pageIndex] as OcrPage;

            Leadtools.RasterImage img = pg.GetRasterImage();

            if (image == null)
            {
               image = img;
            }
            else
            {
               image.AddPage(img);

               Leadtools.Forms.Ocr.Arabic.Internal.Helper.Dispose(img);
            }
         }
         #endregion

         return image;
      }

      #region InternalAddPage
      /// <summary>
      /// Creates the engine page from one page of the image, then wraps it in an OcrPage inserted
      /// into the list at pageIndex; returns null and adds nothing to the list when no properties
      /// come back or the callback has canceled.
      /// </summary>
      internal IOcrPage InternalAddPage(
         Leadtools.RasterImage image,
         int imagePageNumber,
         int pageIndex,
         ProgressCallbackHelper callbackHelper)
      {
         
         Leadtools.Forms.Ocr.Arabic.Internal.PagesHelper.PageProperties props = 
            Leadtools.Forms.Ocr.Arabic.Internal.PagesHelper.CreateEnginePage(image, imagePageNumber, callbackHelper);

         if (!callbackHelper.IsCanceled && props != null)
         {
            OcrPage pg = new OcrPage(this, props);
            this._list.Insert(pageIndex, pg);
            _lastPageInserted = pg;
            return pg;
         }
         else
            return null;
      }
      #endregion

      #endregion

      #region OcrPageCollectionEnumerator

      /// <summary>
      /// Walks the collection through its indexer, using the collection's inner list object as a
      /// sentinel in _current meaning there is no current item.
      /// </summary>
      private class OcrPageCollectionEnumerator
         : System.Collections.Generic.IEnumerator<IOcrPage>
      {
         private OcrPageCollection _collection;
         private int _index;
         /// <summary>
         /// Holds the sentinel (the collection's _list) before the first MoveNext and after the
         /// end; otherwise the page last returned.
         /// </summary>
         private object _current;
         private IOcrPage _currentT;

         public OcrPageCollectionEnumerator(OcrPageCollection collection)
         {
            collection.CheckIfOk();

            _collection = collection;
            _current = collection._list;

            // ~0 is -1, so an empty collection starts in the finished state and the first MoveNext
            // returns false.
            _index = collection.Count > 0 ? 0 : ~0;
         }

         #region IDisposable Members
         protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
         {
         }

         public void Dispose()
         {
            this.Dispose(true);
            GC.SuppressFinalize(this);
         }
         #endregion

         #region IEnumerator Members

         object System.Collections.IEnumerator.Current
         {
            get
            {
               object current = this._current;
               // Reading Current before the first MoveNext or after the end throws
               // InvalidOperationException.
               if (object.ReferenceEquals(current, this._collection._list))
               {
                  if (this._index == 0)
                     throw new System.InvalidOperationException();
                  else
                     throw new System.InvalidOperationException();
               }

               return current;
            }
         }

         public virtual IOcrPage Current
         {
            get
            {
               if (object.ReferenceEquals(this._current, this._collection._list))
               {
                  if (this._index == 0)
                     throw new System.InvalidOperationException();
                  else
                     throw new System.InvalidOperationException();
               }

               return this._currentT;
            }
         }

         [return: MarshalAs(UnmanagedType.U1)]
         public virtual bool MoveNext()
         {
            int index = this._index;

            // A negative index marks the end: Current goes back to the sentinel and no page is
            // returned.
            if (index < 0)
            {
               this._current = this._collection._list;
               return false;
            }

            // Both reads use the same index through the indexer, which re-checks the engine each
            // step.
            this._current = this._collection[index];
            this._currentT = this._collection[this._index];

            this._index++;

            // After the last page the index becomes -1, so the next MoveNext returns false; with 2
            // pages the calls return true, true, false.
            if (this._index == this._collection.Count)
               this._index = -1;

            return true;
         }

         /// <summary>
         /// Returns to the constructor's start state: ~(-1) is 0, so index 0 when pages exist and
         /// -1 when empty.
         /// </summary>
         public virtual void Reset()
         {
            int index = -1;
            if (this._collection.Count != 0)
               index = ~index;

            this._index = index;
            this._current = this._collection._list;
         }
         #endregion
      }
      #endregion
   }
}
