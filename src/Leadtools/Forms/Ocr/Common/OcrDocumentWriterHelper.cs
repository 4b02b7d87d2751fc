/*
 * Saves a recognized OCR document through a DocumentWriter. The caller fills the three internal
 * fields first. Save then gives the writer a set of Module1 callbacks and passes this helper as
 * their context, so the writer can pull pages, zones, bitmaps and words back out while it saves.
 * The writer's progress is relayed to the progress helper. CreateDocumentWriterInstance returns a
 * new writer that carries the engine writer's per-format options.
 */
using System;
using Leadtools;
using Leadtools.Forms;
using Leadtools.Forms.Ocr;
using Leadtools.Forms.Ocr.Arabic;
using Leadtools.Forms.DocumentWriters;
using Leadtools.Forms.Ocr.Arabic.Internal;

namespace Leadtools.Forms.Ocr.Common
{

   internal sealed class OcrDocumentWriterHelper
   {
		internal ProgressCallbackHelper _callbackHelper;
		internal IOcrEngine _ocrEngine;
		internal OcrDocument _ocrDocument;

      public OcrDocumentWriterHelper()
      {
			_callbackHelper= null ;
			_ocrEngine= null ;
			_ocrDocument= null ;
      }

      /// <summary>
      /// Forwards the writer's percentage and sets Cancel from the helper, so a cancel requested on
      /// the OCR side stops the writer at its next progress event.
      /// </summary>
      private void MyDocumentWriterProgress(Object sender, DocumentProgressEventArgs e)
      {
         if (_callbackHelper != null)
         {
            _callbackHelper.AdvanceManualOperation(e.Percentage);
            e.Cancel = _callbackHelper.IsCanceled;
         }
      }

      /// <summary>
      /// Writes the document through the writer's OCR save, with the writer's progress going to
      /// this helper's progress; false when canceled.
      /// </summary>
      internal unsafe bool Save(DocumentWriter documentWriter, string fileName, DocumentFormat format)
      {
         DocumentWriterOcrCallbacks callbacks = new DocumentWriterOcrCallbacks();
         callbacks.Operation = Leadtools.Forms.Ocr.Arabic.Module1.DocumentWriterOperation;
         callbacks.PageProperties = Leadtools.Forms.Ocr.Arabic.Module1.GetPageProperties;
         callbacks.ZoneCount = Leadtools.Forms.Ocr.Arabic.Module1.GetZoneCount;
         callbacks.ZoneProperties = Leadtools.Forms.Ocr.Arabic.Module1.GetZoneProperties;
         callbacks.PageBitmap = Leadtools.Forms.Ocr.Arabic.Module1.GetPageBitmap;
         callbacks.ZoneWords = Leadtools.Forms.Ocr.Arabic.Module1.GetZoneWords;

         EventHandler<DocumentProgressEventArgs> progress = new EventHandler<DocumentProgressEventArgs>(MyDocumentWriterProgress);
         documentWriter.Progress += progress;
         try
         {
            // Because this helper is the callbacks' context, _ocrDocument must be set beforehand;
            // the save succeeds only if the writer reports success and no cancel was requested.
            return documentWriter.SaveOcrDocument(fileName, format, _ocrDocument.Pages.Count, this, callbacks) && !_callbackHelper.IsCanceled;
         }
         finally
         {
            // Detaching in finally stops the writer from calling back into this helper after Save
            // returns or throws.
            documentWriter.Progress -= progress;
         }
      }

      public static DocumentWriter CreateDocumentWriterInstance(IOcrEngine ocrEngine)
      {
			DocumentWriter documentWriter = new DocumentWriter();
			CopyDocumentWriterOptions(ocrEngine.DocumentWriterInstance, documentWriter);
			return documentWriter;
      }

		internal static void CopyDocumentWriterOptions(DocumentWriter srcDocWriter, DocumentWriter destDocWriter)
		{
			foreach (DocumentFormat format in Enum.GetValues(typeof(DocumentFormat)))
			{
				// Options for every format except User are copied from the source writer to the
				// destination.
				if (format != DocumentFormat.User)
				{
					DocumentOptions newOptions = srcDocWriter.GetOptions(format);
					destDocWriter.SetOptions(format, newOptions);
				} 
			}
		}
   }
}
