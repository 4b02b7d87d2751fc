/*
 * Ties one OCR engine to a page collection plus its own RasterCodecs and DocumentWriter, and
 * offers saving of the recognized result, XML output, and loading and saving of page zones. The
 * engine given to the internal constructor supplies the starting codec options, and most members
 * first run CheckIfOk so the engine must be started. The page collection calls back into
 * PrepareRasterCodecs before it loads or exports images, which re-copies the engine's codec
 * options while UseEngineInstanceOptions is true. Disposal clears the pages before dropping the
 * engine reference, because removing a page goes through the owning engine.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

using Leadtools.Codecs;
using Leadtools.Forms.DocumentWriters;
using Leadtools.Forms.Ocr.Common;
using Leadtools.Forms.Ocr.Arabic.Internal;

namespace Leadtools.Forms.Ocr.Arabic
{
   public partial class OcrDocument 
      : MarshalByRefObject, IOcrDocument   
   {
      private OcrEngine _engine;
      private Leadtools.Forms.DocumentWriters.DocumentWriter _docWriter;
      private Leadtools.Codecs.RasterCodecs _rasterCodecs;
      /// <summary>
      /// Set to true by the constructor; PrepareRasterCodecs reads it to decide whether the
      /// engine's codec options are copied again before each load or export.
      /// </summary>
      private bool _useEngineInstanceOptions;
      private IOcrPageCollection _pages;

      #region IDisposable Members
      /// <summary>
      /// The disposing flag chooses the path: the explicit Dispose call runs the managed cleanup,
      /// while the other path does nothing, since DisposeOnlyUnmanagedCode is empty.
      /// </summary>
      [HandleProcessCorruptedStateExceptions]
      protected virtual void Dispose(
         [MarshalAs(UnmanagedType.U1)] bool disposing)
      {
         if (disposing)
         {
            this.DisposeNoUnmanagedCode();
         }
         else
         {
            this.DisposeOnlyUnmanagedCode();
         }
      }

      public void Dispose()      
      {
         this.Dispose(true);
         GC.SuppressFinalize(this);
      }
      #endregion

      #region "Private Disposers"
      private void DisposeNoUnmanagedCode()
      {
         // This must run first, while _engine is still set, because each page removal deletes the
         // engine-side page through the owning engine; Clear also reads Count, which requires the
         // engine to be started.
         this._pages.Clear();

         // DocumentWriter
         this._docWriter = null;

         // RasterCodecs
         RasterCodecs rc = this._rasterCodecs;
         // Only the codecs are disposed here; the document writer reference is simply dropped.
         if (rc != null)
         {
            Helper.Dispose(rc);
            this._rasterCodecs = null;
         }

         this._engine = null;
      }

      private void DisposeOnlyUnmanagedCode()
      {
         // None
      }

      #endregion

      #region OcrDocument members
      public virtual IOcrEngine Engine
      {
         get
         {
            return this._engine;
         }
      }

      public virtual IOcrPageCollection Pages
      {
         get
         {
            return this._pages;
         }
      }
      
      #region Save
      public virtual void Save(
         string fileName,
         DocumentFormat format,
         OcrProgressCallback callback)
      {
         this.InternalSave(fileName, format, callback);
      }

      public virtual void Save(
         Stream stream,
         DocumentFormat format,
         OcrProgressCallback callback)
      {
         if (stream == null)
            throw new ArgumentNullException("stream");

         // Raise the not started exception if not started
         CheckIfOk();

         // With no pages nothing is saved and the stream is left untouched.
         if (this._pages.Count > 0)
         {
            // Save into temp file, then copy to the stream
            string tempFile = this._engine.GetTemporaryFileName("tmp");
            
            try
            {
               // A false result ends the call without writing anything to the stream, and the
               // temporary file is still deleted.
               if (!InternalSave(tempFile, format, callback))
                  return;

               // Now load the temporary file, and copy it back into the original stream
               const int bufferSize = 8192;

               byte[] buffer = new byte[bufferSize];

               int bytesRead = 0;
               FileStream fs = File.OpenRead(tempFile);

               try
               {
                  // Copies in 8192-byte chunks until Read returns 0, writing at the stream's
                  // current position without seeking it before or after.
                  while ((bytesRead = fs.Read(buffer, 0, bufferSize)) > 0)
                  {
                     stream.Write(buffer, 0, bytesRead);
                  }
               }
               finally
               {
                  fs.Close();
               }
            }
            finally
            {
               Helper.DeleteFile(tempFile);
            }
         }
      }

      #endregion

      #region SaveXml
      public virtual string SaveXml(OcrXmlOutputOptions options)
      {
         OcrXmlOutputHelper helper = new OcrXmlOutputHelper();
         // With neither a file name nor a stream passed, the helper's return value becomes the
         // result of this overload.
         return helper.Save(this, null, null, options);
      }

      public virtual void SaveXml(string fileName, OcrXmlOutputOptions options)
      {
         if (fileName == null)
            throw new ArgumentNullException("fileName");

         OcrXmlOutputHelper helper = new OcrXmlOutputHelper();
         helper.Save(this, fileName, null, options);
      }

      public virtual void SaveXml(System.IO.Stream stream, OcrXmlOutputOptions options)
      {
         if (stream == null)
            throw new ArgumentNullException("stream");

         OcrXmlOutputHelper helper = new OcrXmlOutputHelper();
         helper.Save(this, null, stream, options);
      }
      #endregion

      #region Public Proporties

      public virtual Leadtools.Forms.DocumentWriters.DocumentWriter DocumentWriterInstance
      {
         get
         {
            CheckIfOk();
            return this._docWriter;
         }
      }

      public virtual Leadtools.Codecs.RasterCodecs RasterCodecsInstance
      {
         get
         {
            CheckIfOk();
            return this._rasterCodecs;
         }
      }

      /// <summary>
      /// Indicates whether the engine's <see cref="RasterCodecs.Options" /> are copied into this document's <see cref="RasterCodecsInstance" /> before pages are loaded or exported.
      /// </summary>
      public virtual bool UseEngineInstanceOptions
      {
         [return: MarshalAs(UnmanagedType.U1)]
         get
         {
            CheckIfOk();
            return this._useEngineInstanceOptions;
         }
         [param: MarshalAs(UnmanagedType.U1)]
         set
         {
            CheckIfOk();
            this._useEngineInstanceOptions = value;
         }
      }
      #endregion

      #endregion

      #region Zones
      public virtual void LoadZones(System.IO.Stream stream)
      {
         if (stream == null)
            throw new ArgumentNullException("stream");

         CheckIfOk();

         LoadZones(null, stream);
      }

      public virtual void LoadZones(string fileName)
      {
         if (fileName == null)
            throw new ArgumentNullException("fileName");

         CheckIfOk();

         LoadZones(fileName, null);
      }

      private void LoadZones(string fileName, Stream stream)
      {
         // ReadXML returns the zone collections keyed by page number.
         Dictionary<int, IOcrZoneCollection> zones = Module1.ReadXML(fileName, stream, this);
         foreach (KeyValuePair<int, IOcrZoneCollection> kpv in zones)
         {
            // Keys outside 1..Pages.Count are skipped without error; with three pages, keys 0 or 4
            // change nothing.
            int pageIndex = kpv.Key;
            // Keys are treated as 1-based page numbers, since the page used is at index key - 1.
            if (pageIndex >= 1 && pageIndex <= this.Pages.Count)
               (this.Pages[pageIndex - 1] as OcrPage).ClearAndCopyZones(kpv.Value);
         }
      }

      public virtual void SaveZones(System.IO.Stream stream)
      {
         if (stream == null)
            throw new ArgumentNullException("stream");

         CheckIfOk();

         Module1.WriteXML(null, stream, this.Pages);
      }

      public virtual void SaveZones(string fileName)
      {
         if (fileName == null)
            throw new ArgumentNullException("fileName");

         CheckIfOk();

         Module1.WriteXML(fileName, null, this.Pages);
      }
      #endregion

      #region Constructor
      internal OcrDocument(OcrEngine engine)
      {
         this._engine = engine;
         this._pages = new OcrPageCollection(this);

         // Use engine's options by default
         _useEngineInstanceOptions = true;
         
         // _rasterCodecs starts with Options cloned from the engine's codecs; PrepareRasterCodecs
         // repeats that step before each load or export while UseEngineInstanceOptions is true.
         _docWriter = OcrDocumentWriterHelper.CreateDocumentWriterInstance(_engine);
         _rasterCodecs = new RasterCodecs();
         _rasterCodecs.Options = engine.RasterCodecsInstance.Options.Clone();
      }

      private OcrDocument()
      {
      }
      #endregion

      #region Internal
      
      internal OcrEngine MyEngine
      {
         get
         {
            return this._engine;
         }
      }

      /// <summary>
      /// Delegates the started check to the engine, which raises the error when it is not started.
      /// </summary>
      internal void CheckIfOk()
      {
         _engine.CheckStarted(true);
      }

      /// <summary>
      /// Called by the page collection before it loads or exports images, so the document codecs
      /// use the engine's current options; reading UseEngineInstanceOptions here also runs
      /// CheckIfOk.
      /// </summary>
      internal void PrepareRasterCodecs()
      {
         if (this.UseEngineInstanceOptions)
            this._rasterCodecs.Options = this._engine.RasterCodecsInstance.Options.Clone();
      }

     
      #endregion
   }
}
