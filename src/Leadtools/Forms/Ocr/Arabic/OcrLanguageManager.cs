using System;
using System.Collections.Generic;
using System.Resources;
using System.Runtime.Remoting;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Leadtools.Forms.Internal;
using Leadtools.Forms.Ocr;

namespace Leadtools.Forms.Ocr.Arabic
{
   /// <summary>
   /// OCR Language manager that performs global language-related operations
   /// </summary>
   /// <autogeneratetoc>true</autogeneratetoc>
   public class OcrLanguageManager : MarshalByRefObject, IOcrLanguageManager
   {
      #region Class methods

      /// <summary>
      /// Initializes the class
      /// </summary>
      /// <param name="engine">Parent engine object</param>
      internal OcrLanguageManager(OcrEngine engine)
      {
         _engine = engine;
      }

      private OcrLanguageManager()
      {
      }

      /// <summary>
      /// Initializes the language manager
      /// </summary>      
      internal void Initialize()
      {
         var names = new List<string>();
         var additionalNames = new List<string>();

         // "ar" is the only supported language. No additional languages are listed, so that array
         // stays empty.
         names.Add("ar");

         _supportedLanguages = names.ToArray();
         _additionalLanguages = additionalNames.ToArray();
      }

      /// <summary>
      /// De-initializes the language manager
      /// </summary>      
      internal void DeInitialize()
      {
      }

      private void CheckIfOk()
      {
         _engine.CheckStarted(true);
      }

      #endregion

      #region IOcrLanguageManager Members
      /// <summary>
      /// Gets all the languages supported by the engine
      /// </summary>
      /// <returns>All languages supported by the engine</returns>
      public virtual string[] GetSupportedLanguages()
      {
         CheckIfOk();

         // This returns the internal array itself, not a copy.
         return _supportedLanguages;
      }

      /// <summary>
      /// A global query to check for a language support
      /// </summary>
      /// <param name="name">Language name</param>
      /// <returns>true if the language is supported</returns>
      public virtual bool IsLanguageSupported(string name)
      {
         // The null check runs before the started check, so a null name throws even when the
         // engine has not started.
         if (name == null)
            throw new ArgumentNullException("name");

         CheckIfOk();

         foreach (string languageName in _supportedLanguages)
         {
            // Matching is exact and case-sensitive, so "AR" or "ar-SA" is not supported.
            if (languageName == name)
               return true;
         }

         return false;
      }

      /// <summary>
      /// Gets all languages that are additional and are not supported by the engine
      /// </summary>
      /// <returns>Array of language names that are additional and are not supported by the engine</returns>
      public virtual string[] GetAdditionalLanguages()
      {
         CheckIfOk();

         return _additionalLanguages;
      }

      /// <summary>
      /// Queries whether the OCR engine supports enabling multiple languages
      /// </summary>
      /// <returns>Whether the OCR engine supports enabling multiple languages</returns>
      public virtual bool SupportsEnablingMultipleLanguages
      {
         get
         {
            // Only one language is ever enabled, so EnableLanguages has nothing to switch.
            return false;
         }
      }

      /// <summary>
      /// Enables multiple languages
      /// </summary>
      /// <param name="names">Multiple language names to enable</param>
      public virtual void EnableLanguages(string[] names)
      {
      }

      /// <summary>
      /// Queries for enabled languages
      /// </summary>
      /// <returns>An array containing all enabled languages in the engine</returns>
      public virtual string[] GetEnabledLanguages()
      {
         CheckIfOk();

         var names = new List<string>();

         // The enabled list is always just "ar" and is built fresh on each call.
         names.Add("ar");

         return names.ToArray();
      }

      /// <summary>
      /// Detects the language of a particular OCR page
      /// </summary>
      /// <param name="page">Input OCR page to detect its language</param>
      /// <param name="languageNames">Language names to account for when detecting language</param>
      /// <param name="languageIds">Language Ids to account for when detecting language</param>
      /// <param name="count">Number of languages to account for when detecting language</param>
      /// <returns>Index of the detected language</returns>
      public virtual int DetectLanguage(IOcrPage page, string[] languageNames, int[] languageIds, int count)
      {
         // Index 0 is always returned, whatever page or candidates are passed in.
         return 0;
      }
      #endregion
      #region Private helpers

      internal void WriteXml(XmlDocument document, XmlElement element)
      {
         XmlElement valuesElement;
         // The list is written as a single string value, for example "ar" or "ar ,en" for several
         // names.
         string enabled = LanguageArrayToString(GetEnabledLanguages());
         valuesElement = document.CreateElement(_valuesXmlName);
         valuesElement.AppendChild(XmlHelper.CreateValueElement(document, _valueXmlName, _enabledLanguagesXmlName, StringHelper.FromString(enabled)));
         element.AppendChild(valuesElement);
      }
      internal void ReadXml(XPathNavigator nav)
      {
         string enabled = LanguageArrayToString(GetEnabledLanguages());
         // If the XML has no enabled_languages value, val keeps the current list and nothing is
         // applied.
         string val = enabled;
         foreach (KeyValuePair<string, string> pair in XmlHelper.ReadValues(nav, _valuesXmlName, _valueXmlName))
         {
            if (pair.Key == _enabledLanguagesXmlName)
               val = StringHelper.ToString(pair.Value);
         }
         if (val != enabled)
         {
            // All spaces are removed before splitting, so "ar ,en" becomes "ar,en" and then ["ar",
            // "en"].
            if (val.IndexOf(' ') != -1)
            {
               do
               {
                  val = val.Replace(" ", null);
               }
               while (val.IndexOf(' ') != -1);
            }
            string[] names = val.Split(new char[] { ',' });
            List<string> newList = new List<string>();
            for (int i = 0; i < names.Length; ++i)
            {
               string name = names[i];
               // Unsupported names are dropped quietly, without an error, so a file that names
               // other languages still loads.
               if (IsLanguageSupported(name))
                  newList.Add(name);
            }
            EnableLanguages(newList.ToArray());
         }
      }

      /// <summary>
      /// A null array gives null and an empty array gives "".
      /// </summary>
      private static string LanguageArrayToString(string[] languages)
      {
         string ret = null;
         if (languages != null)
         {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < languages.Length; i++)
            {
               builder.Append(languages[i]);
               // The separator " ," is placed between items only, never after the last one.
               if (i != languages.Length - 1)
                  builder.Append(" ,");
            }
            ret = builder.ToString();
         }
         return ret;
      }

      #endregion

      #region Fields

      private string[] _supportedLanguages;
      private string[] _additionalLanguages;
      private OcrEngine _engine;
      private int[] _supportedLanguagesId;
      private static string _valuesXmlName = "values";
      private static string _valueXmlName = "value";
      
      #endregion
      private static string _enabledLanguagesXmlName = "enabled_languages";
   }
}
