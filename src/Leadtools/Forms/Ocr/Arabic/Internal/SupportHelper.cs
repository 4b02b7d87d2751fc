/*
 * Checks licensing locks before OCR work and throws OcrSupportLockedException when a needed
 * feature is locked.
 */
using Leadtools.ImageProcessing;
using Leadtools.Forms;
using Leadtools.Forms.Ocr.Arabic;
using Leadtools.Internal;
using Leadtools.Forms.DocumentWriters;

namespace Leadtools.Forms.Ocr.Arabic.Internal
{
   internal static class SupportHelper
   {
      public static void CheckIfFormatIsLocked(DocumentFormat format)
      {
         if (format == DocumentFormat.Pdf)
         {
            RasterSupport.IsLocked(RasterSupportType.OcrZone);
         }
         else
         {
            if (RasterSupport.IsLocked(RasterSupportType.Ocr))
               throw new OcrSupportLockedException(OcrSupportLockedExceptionType.OcrSaveDocumentFormatLocked);            
         }
      }

      public static void CheckIfSupportIsUnlocked(RasterSupportType type)
      {
         if (RasterSupport.IsLocked(type))
         {
            // Only BarcodeRead and Ocr throw here; any other locked type returns as if it were
            // unlocked.
            switch (type)
            {
               case RasterSupportType.BarcodeRead:
                  throw new OcrSupportLockedException(OcrSupportLockedExceptionType.BarcodeZoneProcess);

               case RasterSupportType.Ocr:
                  throw new OcrSupportLockedException(OcrSupportLockedExceptionType.OcrSaveDocumentFormatLocked);
            }
         }
      }
   }
}
