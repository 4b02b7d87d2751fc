using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.XPath;
using Leadtools.Forms.Ocr.Arabic;

namespace Leadtools.Forms.Ocr.Common
{
   /// <summary>
   /// Reads and writes zone files through the zone XML functions of Module1.
   /// </summary>
   internal static class ZoneFilesHelper
   {
      /// <summary>
      /// The zones of one zones element of a zone file, with the page number it was written for.
      /// </summary>
      internal class PageZoneCollection : OcrZoneCollection
      {
         internal PageZoneCollection(OcrPage page, int pageNumber)
            : base(page)
         {
            PageNumber = pageNumber;
         }

         public int PageNumber { get; private set; }
      }

      /// <summary>
      /// One collection for each zones element of the file, in file order; an element without a
      /// page number counts as page 1.
      /// </summary>
      public static List<PageZoneCollection> LoadZoneCollectionsFromXmlFile(IOcrPage page, string fileName, Stream stream)
      {
         byte[] data;
         if (fileName != null)
            data = File.ReadAllBytes(fileName);
         else
         {
            MemoryStream memory = new MemoryStream();
            stream.CopyTo(memory);
            data = memory.ToArray();
         }

         OcrPage ocrPage = (OcrPage)page;
         List<PageZoneCollection> collections = new List<PageZoneCollection>();
         XPathNodeIterator iterator = new XPathDocument(new MemoryStream(data)).CreateNavigator().Select(
            string.Format(CultureInfo.InvariantCulture, "{0}/{1}", MyConstants._rootXmlName, MyConstants._zonesXmlName));
         while (iterator.MoveNext())
         {
            int pageNumber;
            IOcrZoneCollection zones;
            if (int.TryParse(iterator.Current.GetAttribute(MyConstants._pageNumberXmlName, string.Empty), out pageNumber))
               zones = Leadtools.Forms.Ocr.Arabic.Module1.ReadZones(ocrPage, null, new MemoryStream(data), pageNumber);
            else
            {
               pageNumber = 1;
               zones = Leadtools.Forms.Ocr.Arabic.Module1.ReadZones(ocrPage, null, new MemoryStream(data));
            }

            PageZoneCollection collection = new PageZoneCollection(ocrPage, pageNumber);
            foreach (OcrZone zone in zones)
               collection.AddZoneInternal(zone);
            collections.Add(collection);
         }
         return collections;
      }

      public static void SaveZonesToXmlFile(string fileName, Stream stream, IOcrZoneCollection zones)
      {
         Leadtools.Forms.Ocr.Arabic.Module1.WriteXML(fileName, stream, zones);
      }

      public static void SaveZonesToXmlFile(string fileName, Stream stream, IOcrZoneCollection zones, int pageNumber)
      {
         Leadtools.Forms.Ocr.Arabic.Module1.WriteXML(fileName, stream, zones, pageNumber);
      }
   }
}
