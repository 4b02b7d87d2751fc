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

      private void MyDocumentWriterProgress(Object sender, DocumentProgressEventArgs e)
      {
         if (_callbackHelper != null)
         {
            _callbackHelper.AdvanceManualOperation(e.Percentage);
            e.Cancel = _callbackHelper.IsCanceled;
         }
      }

      /// <summary>
      /// The new writer gets a copy of the engine writer's options for each format, so changes to
      /// it do not reach the engine's own writer.
      /// </summary>
      public static DocumentWriter CreateDocumentWriterInstance(IOcrEngine ocrEngine)
      {
			DocumentWriter documentWriter = new DocumentWriter();
			CopyDocumentWriterOptions(ocrEngine.DocumentWriterInstance, documentWriter);
			return documentWriter;
      }

		internal static void CopyDocumentWriterOptions(DocumentWriter srcDocWriter, DocumentWriter destDocWriter)
		{
			// User is skipped when options are copied for every format.
			foreach (DocumentFormat format in Enum.GetValues(typeof(DocumentFormat)))
			{
				if (format != DocumentFormat.User)
				{
					DocumentOptions newOptions = srcDocWriter.GetOptions(format);
					destDocWriter.SetOptions(format, newOptions);
				} 
			}
		}
   }
}
