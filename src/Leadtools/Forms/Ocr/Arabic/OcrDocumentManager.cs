using System;
using System.IO;
using System.Runtime.Remoting;
using System.Xml;
using System.Xml.XPath;
using Leadtools.Forms.Internal;
using Leadtools.Forms.Ocr.Arabic.Internal;
using Leadtools.Forms.Ocr;

namespace Leadtools.Forms.Ocr.Arabic
{
   /// <summary>
   /// OCR document manager that can be used to save and reload OCR documents
   /// </summary>
   /// <remarks>
   /// <para>
   /// Use this class to manage loading, saving, and other management options for OCR documents.
   /// Whenever LEADTOOLS needs the OCR data from the engine, it will be saved to an OCR document.
   /// </para>
   /// <para>
   /// LEADTOOLS OCR comes with predefined formats that can be translated from and to by the engine. These formats are:
   /// <list type="bullet">
   /// <item>
   /// <description><b>UnicodeText</b> - Pure Unicode text without any additional information to the text. This format is supported by all languages.</description>
   /// </item>
   /// </list>
   /// </para>
   /// </remarks>
   /// <autogeneratetoc>true</autogeneratetoc>
   public class OcrDocumentManager : MarshalByRefObject, IOcrDocumentManager
   {
      #region Class methods

      /// <summary>
      /// Initializes the class
      /// </summary>
      /// <param name="engine">Parent engine object</param>
      internal OcrDocumentManager(OcrEngine engine)
      {
         _engine = engine;
      }

      private OcrDocumentManager()
      {
      }

      /// <summary>
      /// Initializes the document manager
      /// </summary>      
      internal void Initialize()
      {
         // "UnicodeText" is the only format the engine accepts, and it is the default.
         _engineFormat = "UnicodeText";

         // There are exactly six slots. SetFontNames requires six names and copies them into this
         // same array.
         _defaultFonts = new string[]
         {
                  "Times New Roman",
                  "Arial",
                  "Courier New",
                  "Times New Roman",
                  "Courier New",
                  "Arial Unicode MS",
         };
      }

      /// <summary>
      /// De-initializes the engine
      /// </summary>      
      internal void DeInitialize()
      {
      }

      private void CheckIfOk()
      {
         _engine.CheckStarted(true);
      }

      #endregion

      #region IOcrDocumentManager Members

      /// <summary>
      /// Gets all the engine formats that are supported by the engine
      /// </summary>
      /// <returns>All other engine formats supported</returns>
      /// <exception cref="T:Leadtools.Forms.Ocr.OcrException">(<see cref="F:Leadtools.Forms.Ocr.OcrErrorCode.MustStart"/>) Raised if the engine was not started.</exception>
      public virtual string[] GetSupportedEngineFormats()
      {
         _engine.CheckStarted(true);

         return _supportedEngineFormatNames;
      }

      /// <summary>
      /// Gets all the engine formats that are additional and not supported by the engine
      /// </summary>
      /// <returns>All other engine formats that are not supported</returns>
      /// <exception cref="T:Leadtools.Forms.Ocr.OcrException">
      /// (<see cref="F:Leadtools.Forms.Ocr.OcrErrorCode.MustStart"/>) Raised if the engine was not started.
      /// </exception>
      public virtual string[] GetAdditionalEngineFormats()
      {
         _engine.CheckStarted(true);

         return new string[] { };
      }

      /// <summary>
      /// Queries if an engine format is supported
      /// </summary>
      /// <param name="formatName">Engine format name</param>
      /// <returns>true if the engine format is supported</returns>
      /// <exception cref="T:Leadtools.Forms.Ocr.OcrException">
      /// (<see cref="F:Leadtools.Forms.Ocr.OcrErrorCode.MustStart"/>) Raised if the engine was not started.
      /// </exception>
      public virtual bool IsEngineFormatSupported(string formatName)
      {
         _engine.CheckStarted(true);

         foreach (string name in _supportedEngineFormatNames)
         {
            if (name == formatName)
               return true;
         }

         return false;
      }

      /// <summary>
      /// Gets the engine format file extension
      /// </summary>
      /// <param name="formatName">Format name</param>
      /// <returns>File extension matching an engine format</returns>
      /// <exception cref="T:Leadtools.Forms.Ocr.OcrException">
      /// (<see cref="F:Leadtools.Forms.Ocr.OcrErrorCode.MustStart"/>) Raised if the engine was not started.
      /// </exception>
      /// <exception cref="T:System.InvalidOperationException">Raised if <paramref name="formatName"/> is not supported.</exception>
      public virtual string GetEngineFormatFileExtension(string formatName)
      {
         _engine.CheckStarted(true);
         CheckEngineFormatIsSupported(formatName);

         // "UnicodeText" is the only supported format, so it is the only one that returns an
         // extension. CheckEngineFormatIsSupported has already rejected any other name.
         if (formatName == "UnicodeText")
            return "txt";

         return null;
      }

      /// <summary>
      /// Gets the friendly name of an engine format
      /// </summary>
      /// <param name="formatName">Format name</param>
      /// <returns>Human readable name of the supported engine format</returns>
      /// <exception cref="T:Leadtools.Forms.Ocr.OcrException">
      /// (<see cref="F:Leadtools.Forms.Ocr.OcrErrorCode.MustStart"/>) Raised if the engine was not started.
      /// </exception>
      /// <exception cref="T:System.InvalidOperationException">Raised if <paramref name="formatName"/> is not supported.</exception>
      public virtual string GetEngineFormatFriendlyName(string formatName)
      {
         _engine.CheckStarted(true);
         CheckEngineFormatIsSupported(formatName);

         if (formatName == "UnicodeText")
            return "Text";

         return null;
      }

      /// <summary>
      /// The engine OCR format to use when loading, saving or processing documents.
      /// </summary>
      /// <remarks>
      /// Use this property to set the default OCR engine format. Whenever OCR data are saved from LEADTOOLS to a document format
      /// then those data will first be converted to the OCR engine format then saved.
      /// </remarks>
      public virtual string EngineFormat
      {
         get
         {
            _engine.CheckStarted(true);
            return _engineFormat;
         }
         set
         {
            _engine.CheckStarted(true);
            // An unsupported name throws InvalidOperationException and leaves the current format
            // in place.
            CheckEngineFormatIsSupported(value);

            _engineFormat = value;
         }
      }

      /// <summary>
      /// Gets or sets the rejection symbol
      /// </summary>
      /// <remarks>
      /// When the OCR engine cannot recognize a certain character through its OCR process then it will return a special
      /// character as the recognition result. This character is the rejection symbol.
      /// </remarks>
      public virtual char RejectionSymbol
      {
         // The getter is fixed at a space and the setter ignores what it is given.
         get { return ' '; }
         set { }
      }

      /// <summary>
      /// Gets or sets the missing symbol
      /// </summary>
      /// <remarks>
      /// When the OCR engine cannot recognize a character in an OMR or barcode zone then it will return a special
      /// character as the recognition result. This character is the missing symbol.
      /// </remarks>
      public virtual char MissingSymbol
      {
         get { return ' '; }
         set { }
      }

      #region Operations
      /// <summary>
      /// Creates a new OCR document
      /// </summary>
      /// <returns>A new empty OCR document</returns>
      /// <exception cref="T:Leadtools.Forms.Ocr.OcrException">(<see cref="F:Leadtools.Forms.Ocr.OcrErrorCode.MustStart"/>) Raised if the engine was not started.</exception>
      public virtual IOcrDocument CreateDocument()
      {
         CheckIfOk();

         // Each call creates a new, separate document tied to this engine.
         return new OcrDocument(_engine);
      }

      /// <summary>
      /// Gets the current font names for a particular language
      /// </summary>
      /// <param name="languageName">Language name to get its default fonts</param>
      /// <returns>Array of font names for a particular language</returns>
      /// <exception cref="T:System.ArgumentException">Raised if the query language is not supported</exception>
      public virtual string[] GetFontNames(string languageName)
      {
         CheckIfOk();

         // A null language name counts as "ar", the only language. The exception names "names" as
         // the parameter even though the argument is languageName.
         if (languageName != null && languageName != "ar")
            throw new ArgumentException("Invalid language found: " + languageName, "names");

         // This returns the live array, so later calls to SetFontNames also change arrays that
         // callers got earlier.
         return _defaultFonts;
      }

      /// <summary>
      /// Sets the current font names for a particular language
      /// </summary>
      /// <param name="languageName">Language name to get its default fonts</param>
      /// <param name="fontNames">Array of font names for a particular language</param>
      /// <returns>void</returns>
      /// <exception cref="T:System.ArgumentException">Raised if the query language is not supported or the array of strings has no values</exception>
      public virtual void SetFontNames(string languageName, string[] fontNames)
      {
         CheckIfOk();

         if (languageName != null && languageName != "ar")
            throw new ArgumentException("Invalid language found: " + languageName, "names");

         // The names are copied into the existing array instead of replacing it, so the six-slot
         // array always stays the same object. Any other length, or null, throws and leaves the
         // fonts unchanged.
         if (fontNames != null && fontNames.Length == 6)
            fontNames.CopyTo(_defaultFonts, 0);
         else
            throw new ArgumentException("Invalid font names. Must be an array of six string values", "fontNames");
      }
      #endregion
      #endregion

      #region Private helpers
      private static readonly string[] _supportedEngineFormatNames = new string[] { "UnicodeText" };

      internal void WriteXml(XmlDocument document, XmlElement settingsElement)
      {
      }

      internal void ReadXml(XPathNavigator settingsNav)
      {
      }

      internal void CheckEngineFormatIsSupported(string formatName)
      {
         if (!IsEngineFormatSupported(formatName))
            throw new InvalidOperationException("Unsupported engine format: " + formatName);
      }

      /// <summary>
      /// This accepts only "UnicodeText" and does nothing else for it. Any other name throws
      /// ArgumentException.
      /// </summary>
      internal void SetEngineFormat(string engineFormatName)
      {
         switch (engineFormatName)
         {
            case "UnicodeText":
               break;

            default:
               throw new ArgumentException("Unsupported format: " + engineFormatName);
         }
      }

      internal string[] GetFonts(IOcrDocument ocrDocument)
      {
         // Every document gets the same shared font array, whatever document is passed in.
         return _defaultFonts;
      }

      #endregion

      #region Private fields

      private string[] _defaultFonts;
      private OcrEngine _engine;
      private string _engineFormat;
      private static string _valuesXmlName = "values";
      private static string _valueXmlName = "value";
      #endregion
   }
}
