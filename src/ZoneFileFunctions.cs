/*
 * Forwards zone loading and saving to ZoneFilesHelper's XML routines; loading returns either the
 * collection whose PageNumber matches or, without a page number, the first collection read.
 */
using System.Linq;
using Leadtools;
using Leadtools.Forms;
using Leadtools.Forms.Ocr;
using Leadtools.Forms.Ocr.Common;
using System.IO;

static class ZoneFileFunctions
{
   public static IOcrZoneCollection LoadZones(Leadtools.Forms.Ocr.Arabic.OcrPage page, string fileName, Stream stream, int pageNumber)
   {
      // First throws InvalidOperationException when no collection has the requested page number.
      return ZoneFilesHelper.LoadZoneCollectionsFromXmlFile(page, fileName, stream).First(collection => collection.PageNumber == pageNumber);
   }

   public static IOcrZoneCollection LoadZones(Leadtools.Forms.Ocr.Arabic.OcrPage page, string fileName, Stream stream)
   {
      return ZoneFilesHelper.LoadZoneCollectionsFromXmlFile(page, fileName, stream)[0];
   }

   public static void SaveZones(string fileName, Stream stream, IOcrZoneCollection zones, int pageNumber)
   {
      ZoneFilesHelper.SaveZonesToXmlFile(fileName, stream, zones, pageNumber);
   }

   public static void SaveZones(string fileName, Stream stream, IOcrZoneCollection zones)
   {
      ZoneFilesHelper.SaveZonesToXmlFile(fileName, stream, zones);
   }
}
