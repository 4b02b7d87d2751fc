using System.Linq;
using Leadtools;
using Leadtools.Forms;
using Leadtools.Forms.Ocr;
using Leadtools.Forms.Ocr.Common;
using System.IO;

static class ZoneFileFunctions
{
   /// <summary>
   /// Returns the first collection whose PageNumber matches. First throws InvalidOperationException
   /// when no collection matches.
   /// </summary>
   public static Leadtools.Forms.Ocr.IOcrZoneCollection LoadZones(Leadtools.Forms.Ocr.Arabic.OcrPage page, string fileName, System.IO.Stream stream, int pageNumber)
   {
      Leadtools.Forms.Ocr.IOcrPage ocrPage2;
      Leadtools.Forms.Ocr.IOcrZoneCollection zones;
      ocrPage2 = page as Leadtools.Forms.Ocr.IOcrPage;
      zones = Leadtools.Forms.Ocr.Common.ZoneFilesHelper.LoadZoneCollectionsFromXmlFile(ocrPage2, fileName, stream).First(collection => collection.PageNumber == pageNumber);
      return zones;
   }

   public static Leadtools.Forms.Ocr.IOcrZoneCollection LoadZones(Leadtools.Forms.Ocr.Arabic.OcrPage page, string fileName, System.IO.Stream stream)
   {
      Leadtools.Forms.Ocr.IOcrPage ocrPage2;
      Leadtools.Forms.Ocr.IOcrZoneCollection zones;
      ocrPage2 = page as Leadtools.Forms.Ocr.IOcrPage;
      // Takes the first collection in the file. Indexing throws when the file holds no
      // collections.
      zones = Leadtools.Forms.Ocr.Common.ZoneFilesHelper.LoadZoneCollectionsFromXmlFile(ocrPage2, fileName, stream)[0];
      return zones;
   }

   public static void SaveZones(string fileName, System.IO.Stream stream, Leadtools.Forms.Ocr.IOcrZoneCollection zones, int pageNumber)
   {
      Leadtools.Forms.Ocr.Common.ZoneFilesHelper.SaveZonesToXmlFile(fileName, stream, zones, pageNumber);
   }

   public static void SaveZones(string fileName, System.IO.Stream stream, Leadtools.Forms.Ocr.IOcrZoneCollection zones)
   {
      Leadtools.Forms.Ocr.Common.ZoneFilesHelper.SaveZonesToXmlFile(fileName, stream, zones);
   }
}
