/*
 * Saves and restores an OCR engine's configuration as UTF-16 XML. Save builds the whole tree in
 * memory through SaveSettings, then writes it to a file path or, when the path is null, to the
 * caller's stream. Load reads from the same two sources and finds each section by an XPath under
 * the root element. Languages, OMR options and document options are written and read by their own
 * managers, while plain engine settings become name/value elements under settings/values. Sections
 * missing from the loaded XML are skipped, leaving that part of the engine unchanged.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Leadtools.Forms.Internal;
using System.IO;
using System.Globalization;

namespace Leadtools.Forms.Ocr.Arabic.Internal
{
   internal static class SettingSerializer
   {
      /// <summary>
      /// The file name takes precedence, and the stream is used only when fileName is null. The
      /// document is built before the writer is opened, so an exception in SaveSettings leaves the
      /// target untouched.
      /// </summary>
      public static void Save(OcrEngine engine, string fileName, Stream stream)
      {
         XmlDocument doc;
         XmlTextWriter writer = null;

         doc = SaveSettings(engine);

         try
         {
            if (fileName != null)
            {
               writer = new XmlTextWriter(fileName, Encoding.Unicode);
            }
            else
            {
               writer = new XmlTextWriter(stream, Encoding.Unicode);
            }

            writer.Indentation = 3;
            writer.Formatting = Formatting.Indented;
            // The declaration is written by hand to name UTF-16, which matches the
            // Encoding.Unicode bytes the writer produces.
            writer.WriteProcessingInstruction("xml", @"version=""1.0"" encoding=""UTF-16"" standalone=""yes""");
            doc.WriteTo(writer);
         }
         finally
         {
            // The writer is always flushed but closed only when it opened a file itself, because
            // closing it would also close the caller's stream.
            if (writer != null)
            {
               writer.Flush();
               if (fileName != null)
               {
                  writer.Close();
               }
            }
         }
      }

      public static void Load(OcrEngine engine, string fileName, Stream stream)
      {
         XPathNavigator navigator;
         XPathDocument doc;

         // Prohibit makes any DTD in the input throw, and a null resolver means no external
         // resource is fetched while reading.
         XmlReaderSettings readerSettings = new XmlReaderSettings();
         readerSettings.DtdProcessing = DtdProcessing.Prohibit;
         readerSettings.XmlResolver = null;

         // Read the file
         if (fileName != null)
         {
            using (XmlReader reader = XmlReader.Create(fileName, readerSettings))
            {
               doc = new XPathDocument(reader);
            }
         }
         else
         {
            using (XmlReader reader = XmlReader.Create(stream, readerSettings))
            {
               doc = new XPathDocument(reader);
            }
         }

         navigator = doc.CreateNavigator();
         
         // Each path starts at the document root, giving for example
         // leadtools_ocr_settings/languages, so a file with a different root element yields null
         // for every section.
         XPathNavigator xmlLanguagesNavigator = navigator.SelectSingleNode(string.Format(CultureInfo.InvariantCulture, "{0}/{1}", _rootXmlName, _languagesXmlName));
         if (xmlLanguagesNavigator != null)
         {
            ((OcrLanguageManager)engine.LanguageManager).ReadXml(xmlLanguagesNavigator);
         }

         XPathNavigator xmlOmrOptionsNavigator = navigator.SelectSingleNode(string.Format(CultureInfo.InvariantCulture, "{0}/{1}", _rootXmlName, _omrOptionsXmlName));
         if (xmlOmrOptionsNavigator != null)
         {
            ((OcrOmrOptions)engine.ZoneManager.OmrOptions).ReadXml(xmlOmrOptionsNavigator);
         }      
         
         XPathNavigator xmlDocumentNavigator = navigator.SelectSingleNode(string.Format(CultureInfo.InvariantCulture, "{0}/{1}", _rootXmlName, _documentXmlName));
         if (xmlDocumentNavigator != null)
         {
            object documentManager = engine.DocumentManager;
            ((OcrDocumentManager)documentManager).ReadXml(xmlDocumentNavigator);
         }
         
         // Saved names that the engine does not support are skipped rather than passed to
         // SetValue. Values are turned back from their stored text by StringHelper.ToString, the
         // counterpart of FromString in SaveSettings.
         foreach (KeyValuePair<string, string> pair in XmlHelper.ReadValues(navigator.SelectSingleNode(string.Format(CultureInfo.InvariantCulture, "{0}/{1}", _rootXmlName, _settingsXmlName)), _valuesXmlName, _valueXmlName))
         {
            if (engine.SettingManager.IsSettingNameSupported(pair.Key))
            {
               engine.SettingManager.SetValue(pair.Key, StringHelper.ToString(pair.Value));
            }
         }         
      }

      /// <summary>
      /// Appends four children under the root in a fixed order: languages, omr_options, document
      /// and settings, the last holding one values element. Load finds sections by name, not
      /// position, so their order does not matter when reading.
      /// </summary>
      private static XmlDocument SaveSettings(OcrEngine engine)
      {
         XmlDocument doc;
         XmlElement xmlRoot;

         doc = new XmlDocument();
         xmlRoot = doc.CreateElement(_rootXmlName);
         doc.AppendChild(xmlRoot);

         XmlElement xmlLanguages = doc.CreateElement(_languagesXmlName);
         xmlRoot.AppendChild(xmlLanguages);

         ((OcrLanguageManager)engine.LanguageManager).WriteXml(doc, xmlLanguages);

         XmlElement xmlOmrOptions = doc.CreateElement(_omrOptionsXmlName);
         xmlRoot.AppendChild(xmlOmrOptions);

         ((OcrOmrOptions)engine.ZoneManager.OmrOptions).WriteXml(doc, xmlOmrOptions);

         XmlElement xmlDocument = doc.CreateElement(_documentXmlName);
         xmlRoot.AppendChild(xmlDocument);

         object documentManager = engine.DocumentManager;
         ((OcrDocumentManager)documentManager).WriteXml(doc, xmlDocument);

         XmlElement xmlSettings;
         xmlSettings = doc.CreateElement(_settingsXmlName);
         xmlRoot.AppendChild(xmlSettings);

         XmlElement xmlValues;
         xmlValues = doc.CreateElement(_valuesXmlName);
         xmlSettings.AppendChild(xmlValues);

         string[] names;
         string name;
         OcrSettingValueType type;
         string value;
         names = engine.SettingManager.GetSettingNames();
         // Only settings whose type carries a value get a value element, holding the setting name
         // and its value as text.
         for (int i = 0; i < names.Length; ++i)
         {
            name = names[i];
            type = engine.SettingManager.GetSettingValueType(name);
            switch(type)
            {
               // Categories, Invalid and Font settings have no value to save, so loading leaves
               // them at their current values.
               case OcrSettingValueType.BeginCategory:
               case OcrSettingValueType.EndCategory:
               case OcrSettingValueType.Invalid:
               case OcrSettingValueType.Font:
                  break;
               default:
                  value = engine.SettingManager.GetValue(name);
                  xmlValues.AppendChild(XmlHelper.CreateValueElement(doc, _valueXmlName, name, StringHelper.FromString(value)));
                  break;
            }
         }

         return doc;
      }

      private static string _rootXmlName = "leadtools_ocr_settings";
      private static string _languagesXmlName = "languages";
      private static string _spellCheckXmlName = "spell_check";      
      private static string _userDictionaryXmlName = "user_dictionary";
      private static string _omrOptionsXmlName = "omr_options";
      private static string _documentXmlName = "document";
      private static string _settingsXmlName = "settings";
      private static string _valuesXmlName = "values";
      private static string _valueXmlName = "value";
   }
}
