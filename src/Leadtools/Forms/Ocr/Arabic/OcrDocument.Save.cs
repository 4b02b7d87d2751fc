/*
 * Saves an OCR document through its document writer while tracking progress. The arguments and
 * format are checked first, and engine-wide writer options are copied in when the document uses
 * them. A helper bound to the engine, the document and a progress tracker does the writing, and
 * the tracker is stopped in finally even when saving throws.
 */
using System;
using System.Runtime.InteropServices;
using Leadtools.Forms.DocumentWriters;
using Leadtools.Forms.Ocr.Common;
using Leadtools.Forms.Ocr.Arabic.Internal;

namespace Leadtools.Forms.Ocr.Arabic
{
   public partial class OcrDocument
   {
      /// <summary>
      /// Saves the pages in a document format through the document writer; false when canceled.
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      internal bool InternalSave(string fileName, DocumentFormat format, OcrProgressCallback callback)
      {
         if (fileName == null)
            throw new ArgumentNullException("fileName");

         CheckIfOk();
         SupportHelper.CheckIfFormatIsLocked(format);

         if (_useEngineInstanceOptions)
            OcrDocumentWriterHelper.CopyDocumentWriterOptions(_engine.DocumentWriterInstance, _docWriter);

         OcrDocumentWriterHelper helper = new OcrDocumentWriterHelper();
         ProgressCallbackHelper callbackHelper = new ProgressCallbackHelper();
         helper._callbackHelper = callbackHelper;
         helper._ocrEngine = _engine;
         helper._ocrDocument = this;
         // The tracker is given 0 and _pages.Count - 1; a document with no pages passes -1 as the
         // second value.
         callbackHelper.Start(_engine, this, callback, 0, _pages.Count - 1);
         try
         {
            return helper.Save(_docWriter, fileName, format);
         }
         finally
         {
            callbackHelper.Stop(_engine, this);
         }
      }
   }
}
