// Stand-in for the host OCR framework's public surface (Leadtools.Forms.Ocr): the IOcr* interfaces
// that the engine implements and its callers use, the enums, value types, exceptions and event
// arguments. Only the members that the engine, the example and the tests call are declared.
using System;
using System.Collections.Generic;
using System.IO;
using Leadtools.Codecs;
using Leadtools.Forms.DocumentWriters;

namespace Leadtools.Forms.Ocr
{
   public enum OcrEngineType { Professional, Advantage, Arabic }
   public enum OcrZoneType { Text = 0, Table = 1, Graphic = 2, HorizontalLine = 3, VerticalLine = 4, Image = 8 }
   public enum OcrZoneFillMethod { Default = 0, Automatic = 0, Native = 1, Omr = 2, Icr = 3, LocalBinarization = 4, IgnoreAll = 5 }
   public enum OcrZoneParser { Auto = 0 }
   public enum OcrZoneRecognitionModule { OpticalCharacterRecognition = 0, OpticalMarkRecognition = 1 }
   [Flags] public enum OcrZoneCharacterFilters { None = 0, Digit = 1, Uppercase = 2, Lowercase = 4, Punctuation = 8 }
   [Flags] public enum OcrZoneRecognitionOptions { None = 0 }
   [Flags] public enum OcrZoneAfterRecognitionNotes { None = 0 }
   public enum OcrOmrZoneState { Unfilled = 0, Filled = 1 }
   public enum OcrOmrFrameDetectionMethod { Auto, WithFrame, WithoutFrame }
   public enum OcrOmrSensitivity { Highest, High, Low, Lowest }
   public enum OcrPageType { Current, Original, Processing }
   public enum OcrAutoPreprocessPageCommand { Deskew, Rotate, Invert, All }
   [Flags] public enum OcrXmlOutputOptions { None = 0, Characters = 1, CharacterAttributes = 2 }
   public enum OcrProgressStatus { Continue = 0, Abort = 1 }
   public enum OcrProgressOperation { LoadImage = 0, PreprocessImage, AutoZone, Recognize, SpellCheck, FormatDocument, Other, SaveDocument = 7, ConvertImage = 8 }
   public enum OcrCellType { Text, Graphic }
   public enum OcrCellBorderLineStyle { None, Solid, Double, Dashed, Dotted }
   public enum OcrSupportLockedExceptionType { OcrSaveDocumentFormatLocked, BarcodeZoneProcess }
   public enum OcrAutoRecognizeManagerJobStatus { Success = 0, Abort = 1 }
   public enum OcrAutoRecognizeManagerJobErrorMode { Abort = 0, Exit = 0, Continue = 1 }
   public enum OcrAutoRecognizeManagerJobOperation
   {
      None, CreateDocument, PrepareDocument, LoadPage, PreprocessPage, ZonePage, RecognizePage, SaveLtdPage, SavePage,
      AppendLtdToTemporaryLtd, SaveDocument, ConvertDocument
   }

   public enum OcrSettingValueType
   {
      Invalid = 0, BeginCategory = 1, CategoryBegin = 1, EndCategory = 2, CategoryEnd = 2,
      Integer, Enum, Double, Boolean, Character, String, Rectangle, Font
   }

   [Flags]
   public enum OcrCharacterPosition
   {
      None = 0, EndOfWord = 1, EndOfLine = 2, EndLine = 2, EndOfZone = 4, EndZone = 4,
      EndOfParagraph = 8, EndParagraph = 8, EndOfCell = 16, EndCell = 16, Omr = 32
   }

   [Flags]
   public enum OcrCharacterFontStyle
   {
      None = 0, Italic = 1, Bold = 2, Underline = 4, Strikeout = 8, Serif = 16, SansSerif = 32, Proportional = 64
   }

   public static class OcrFontProperty
   {
      public const OcrCharacterFontStyle Proportional = OcrCharacterFontStyle.Proportional;
      public const OcrCharacterFontStyle Serif = OcrCharacterFontStyle.Serif;
      public const OcrCharacterFontStyle Bold = OcrCharacterFontStyle.Bold;
      public const OcrCharacterFontStyle Italic = OcrCharacterFontStyle.Italic;
      public const OcrCharacterFontStyle Underline = OcrCharacterFontStyle.Underline;
      public const OcrCharacterFontStyle Strikeout = OcrCharacterFontStyle.Strikeout;
   }

   public struct OcrZoneCell
   {
      public OcrCellType CellType { get; set; }
      public LogicalRectangle Bounds { get; set; }
      public OcrCellBorderLineStyle LeftBorderStyle { get; set; }
      public OcrCellBorderLineStyle TopBorderStyle { get; set; }
      public OcrCellBorderLineStyle RightBorderStyle { get; set; }
      public OcrCellBorderLineStyle BottomBorderStyle { get; set; }
      public int LeftBorderWidth { get; set; }
      public int TopBorderWidth { get; set; }
      public int RightBorderWidth { get; set; }
      public int BottomBorderWidth { get; set; }
      public int BackgroundColor { get; set; }
      public int LeftBorderColor { get; set; }
      public int TopBorderColor { get; set; }
      public int RightBorderColor { get; set; }
      public int BottomBorderColor { get; set; }
   }

   public struct OcrZone
   {
      public int Id { get; set; }
      public string Name { get; set; }
      public bool Selected { get; set; }
      public LogicalRectangle Bounds { get; set; }
      public OcrZoneType ZoneType { get; set; }
      public OcrZoneFillMethod FillMethod { get; set; }
      public OcrZoneRecognitionModule RecognitionModule { get; set; }
      public OcrZoneCharacterFilters CharacterFilters { get; set; }
      public string Language { get; set; }
      public OcrZoneRecognitionOptions RecognitionOptions { get; set; }
      public OcrZoneAfterRecognitionNotes AfterRecognitionNotes { get; set; }
      public OcrOmrZoneState OmrState { get; set; }
      public int OmrConfidence { get; set; }
      public OcrZoneCell[] Cells { get; set; }
   }

   public struct OcrCharacter
   {
      public char Code { get; set; }
      public char GuessCode2 { get; set; }
      public char GuessCode3 { get; set; }
      public int Confidence { get; set; }
      public bool WordIsCertain { get; set; }
      public LogicalRectangle Bounds { get; set; }
      public LogicalLength Base { get; set; }
      public OcrCharacterPosition Position { get; set; }
      public int CellIndex { get; set; }
      public int LeadingSpaces { get; set; }
      public int LeadingSpacesConfidence { get; set; }
      public int FontSize { get; set; }
      public OcrCharacterFontStyle FontStyle { get; set; }
      public RasterColor Color { get; set; }
      public string Language1 { get; set; }
      public string Language2 { get; set; }
   }

   public struct OcrWord
   {
      public string Value { get; set; }
      public LogicalRectangle Bounds { get; set; }
      public int FirstCharacterIndex { get; set; }
      public int LastCharacterIndex { get; set; }
   }

   public delegate void OcrProgressCallback(IOcrProgressData data);

   public interface IOcrProgressData
   {
      int FirstPageIndex { get; }
      int LastPageIndex { get; }
      int CurrentPageIndex { get; }
      OcrProgressOperation Operation { get; }
      int Percentage { get; }
      OcrProgressStatus Status { get; set; }
   }

   public interface IOcrEngine : IDisposable
   {
      void Startup(RasterCodecs rasterCodecs, DocumentWriter documentWriter, string workDirectory, string startupParameters);
      void Shutdown();
      bool IsStarted { get; }
      OcrEngineType EngineType { get; }
      string WorkDirectory { get; }
      RasterCodecs RasterCodecsInstance { get; }
      DocumentWriter DocumentWriterInstance { get; }
      IOcrSettingManager SettingManager { get; }
      IOcrLanguageManager LanguageManager { get; }
      IOcrDocumentManager DocumentManager { get; }
      IOcrZoneManager ZoneManager { get; }
      IOcrAutoRecognizeManager AutoRecognizeManager { get; }
   }

   public interface IOcrDocumentManager
   {
      IOcrDocument CreateDocument();
      string[] GetSupportedEngineFormats();
      bool IsEngineFormatSupported(string formatName);
      string GetEngineFormatFileExtension(string formatName);
      string GetEngineFormatFriendlyName(string formatName);
      string EngineFormat { get; set; }
      string[] GetFontNames(string languageName);
      void SetFontNames(string languageName, string[] fontNames);
   }

   public interface IOcrLanguageManager
   {
      string[] GetSupportedLanguages();
      bool IsLanguageSupported(string name);
      string[] GetAdditionalLanguages();
      bool SupportsEnablingMultipleLanguages { get; }
      void EnableLanguages(string[] names);
      string[] GetEnabledLanguages();
      int DetectLanguage(IOcrPage page, string[] languageNames, int[] languageIds, int count);
   }

   public interface IOcrSettingDescriptor
   {
      string Name { get; }
      OcrSettingValueType ValueType { get; }
      string FriendlyName { get; }
   }

   public interface IOcrSettingManager
   {
      string[] GetSettingNames();
      bool IsSettingNameSupported(string settingName);
      OcrSettingValueType GetSettingValueType(string settingName);
      IOcrSettingDescriptor GetSettingDescriptor(string settingName);
      int GetIntegerValue(string settingName);
      void SetIntegerValue(string settingName, int value);
      int GetEnumValue(string settingName);
      void SetEnumValue(string settingName, int value);
      void SetEnumValue(string settingName, string value);
      bool GetBooleanValue(string settingName);
      void SetBooleanValue(string settingName, bool value);
      string GetValue(string settingName);
      void SetValue(string settingName, string value);
      void Save(string fileName);
      void Save(Stream stream);
      void Load(string fileName);
      void Load(Stream stream);
   }

   public interface IOcrOmrOptions
   {
      OcrOmrFrameDetectionMethod FrameDetectionMethod { get; set; }
      OcrOmrSensitivity Sensitivity { get; set; }
      char GetStateRecognitionCharacter(OcrOmrZoneState state);
      void SetStateRecognitionCharacter(OcrOmrZoneState state, char value);
   }

   public interface IOcrZoneManager
   {
      OcrZoneType[] GetSupportedZoneTypes();
      bool IsZoneTypeSupported(OcrZoneType zoneType);
      OcrZoneRecognitionModule[] GetSupportedRecognitionModules();
      bool IsRecognitionModuleSupported(OcrZoneRecognitionModule recognitionModule);
      OcrZoneFillMethod[] GetSupportedFillMethods();
      bool IsFillMethodSupported(OcrZoneFillMethod fillMethod);
      IOcrOmrOptions OmrOptions { get; }
   }

   public interface IOcrTableZoneManager { }

   public interface IOcrDocument : IDisposable
   {
      IOcrEngine Engine { get; }
      IOcrPageCollection Pages { get; }
      RasterCodecs RasterCodecsInstance { get; }
      DocumentWriter DocumentWriterInstance { get; }
      void Save(string fileName, DocumentFormat format, OcrProgressCallback callback);
      void Save(Stream stream, DocumentFormat format, OcrProgressCallback callback);
      string SaveXml(OcrXmlOutputOptions options);
      void SaveXml(string fileName, OcrXmlOutputOptions options);
      void SaveXml(Stream stream, OcrXmlOutputOptions options);
      void LoadZones(string fileName);
      void LoadZones(Stream stream);
      void SaveZones(string fileName);
      void SaveZones(Stream stream);
   }

   public interface IOcrPageCollection : IList<IOcrPage>
   {
      IOcrPage AddPage(string fileName, OcrProgressCallback callback);
      IOcrPage AddPage(Stream stream, OcrProgressCallback callback);
      IOcrPage AddPage(Uri uri, OcrProgressCallback callback);
      IOcrPage AddPage(RasterImage image, OcrProgressCallback callback);
      IOcrPage AddDib(IntPtr dib, OcrProgressCallback callback);
      void AddPages(string fileName, int imageFirstPageNumber, int imageLastPageNumber, OcrProgressCallback callback);
      void AddPages(Stream stream, int imageFirstPageNumber, int imageLastPageNumber, OcrProgressCallback callback);
      void AddPages(Uri uri, int imageFirstPageNumber, int imageLastPageNumber, OcrProgressCallback callback);
      void AddPages(RasterImage image, int imageFirstPageNumber, int imageLastPageNumber, OcrProgressCallback callback);
      IOcrPage InsertPage(int pageIndex, string fileName, OcrProgressCallback callback);
      IOcrPage InsertPage(int pageIndex, RasterImage image, OcrProgressCallback callback);
      IOcrPage InsertDib(int pageIndex, IntPtr dib, OcrProgressCallback callback);
      void InsertPages(int pageIndex, string fileName, int imageFirstPageNumber, int imageLastPageNumber, OcrProgressCallback callback);
      void ExportPage(int pageIndex, string fileName, RasterImageFormat format, int bitsPerPixel);
      void ExportPage(int pageIndex, Stream stream, RasterImageFormat format, int bitsPerPixel);
      RasterImage ExportPage(int pageIndex);
      void ExportPages(int firstPageIndex, int lastPageIndex, string fileName, RasterImageFormat format, int bitsPerPixel, int firstSavePageNumber, CodecsSavePageMode pageMode);
      RasterImage ExportPages(int firstPageIndex, int lastPageIndex);
      void AutoPreprocess(OcrAutoPreprocessPageCommand command, int firstPageIndex, int lastPageIndex, OcrProgressCallback callback);
      void AutoPreprocess(OcrAutoPreprocessPageCommand command, OcrProgressCallback callback);
      void AutoZone(OcrZoneParser zoneParser, OcrZoneFillMethod fillMethod, LogicalUnit zonesUnit, int firstPageIndex, int lastPageIndex, OcrProgressCallback callback);
      void AutoZone(OcrProgressCallback callback);
      void Recognize(int firstPageIndex, int lastPageIndex, OcrProgressCallback callback);
      void Recognize(OcrProgressCallback callback);
   }

   public interface IOcrPage
   {
      IOcrDocument Document { get; }
      int Width { get; }
      int Height { get; }
      int BitsPerPixel { get; }
      int DpiX { get; }
      int DpiY { get; }
      bool IsRecognized { get; }
      IOcrZoneCollection Zones { get; }
      RasterImage GetRasterImage();
      RasterImage GetRasterImage(OcrPageType pageType);
      void SetRasterImage(RasterImage image);
      RasterImage CreateThumbnail(int thumbnailWidth, int thumbnailHeight);
      void AutoPreprocess(OcrAutoPreprocessPageCommand command, OcrProgressCallback callback);
      bool IsInverted();
      LeadRect GetZoneBoundsInPixels(int zoneIndex);
      int HitTestZone(LogicalPoint point);
      void AutoZone(OcrZoneParser zoneParser, OcrZoneFillMethod fillMethod, LogicalUnit zonesUnit, OcrProgressCallback callback);
      void AutoZone(OcrProgressCallback callback);
      void LoadZones(string fileName);
      void LoadZones(Stream stream);
      void LoadZones(string fileName, int pageNumber);
      void LoadZones(Stream stream, int pageNumber);
      void SaveZones(string fileName);
      void SaveZones(Stream stream);
      void SaveZones(string fileName, int pageNumber);
      void SaveZones(Stream stream, int pageNumber);
      void Recognize(OcrProgressCallback callback);
      string RecognizeText(OcrProgressCallback callback);
      IOcrPageCharacters GetRecognizedCharacters();
      void SetRecognizedCharacters(IOcrPageCharacters pageCharacters);
   }

   public interface IOcrZoneCollection : IList<OcrZone> { }

   public interface IOcrZoneCharacters : IList<OcrCharacter>
   {
      int ZoneIndex { get; }
      IList<OcrWord> GetWords(int dpiX, int dpiY, LogicalUnit unit);
      IList<OcrWord> GetWords();
   }

   public interface IOcrPageCharacters : IList<IOcrZoneCharacters>
   {
      IOcrPage Page { get; }
      IOcrZoneCharacters FindZoneCharacters(int zoneIndex);
      void UpdateWord(IList<OcrWord> words, int zoneIndex, int wordIndex, string newValue);
   }

   public class OcrAutoRecognizeJobData
   {
      public string ImageFileName { get; set; }
      public int FirstPageNumber { get; set; } = 1;
      public int LastPageNumber { get; set; } = -1;
      public string DocumentFileName { get; set; }
      public DocumentFormat Format { get; set; }
      public string ZonesFileName { get; set; }
      public string JobName { get; set; }
      public object UserData { get; set; }
   }

   public interface IOcrAutoRecognizeJob
   {
      IOcrAutoRecognizeManager AutoRecognizeManager { get; }
      OcrAutoRecognizeJobData JobData { get; }
      IList<OcrAutoRecognizeManagerJobError> Errors { get; }
   }

   public interface IOcrAutoRecognizeManager
   {
      void Run(string imageFileName, string documentFileName, DocumentFormat format, string zonesFileName, OcrProgressCallback callback);
      void Run(string imageFileName, string documentFileName, IList<string> zoneFileNames, DocumentFormat format, OcrProgressCallback callback);
      IOcrAutoRecognizeJob CreateJob(OcrAutoRecognizeJobData jobData);
      OcrAutoRecognizeManagerJobStatus RunJob(IOcrAutoRecognizeJob job);
      void RunJobAsync(IOcrAutoRecognizeJob job);
      void AbortAllJobs();
      int MaximumPagesBeforeLtd { get; set; }
      int MaximumThreadsPerJob { get; set; }
      bool EnableTrace { get; set; }
      OcrAutoRecognizeManagerJobErrorMode JobErrorMode { get; set; }
      IList<OcrAutoPreprocessPageCommand> PreprocessPageCommands { get; }
      event EventHandler<OcrAutoRecognizeJobProgressEventArgs> JobProgress;
      event EventHandler<OcrAutoRecognizeRunJobEventArgs> JobStarted;
      event EventHandler<OcrAutoRecognizeRunJobEventArgs> JobCompleted;
      event EventHandler<OcrAutoRecognizeJobOperationEventArgs> JobOperation;
   }

   public class OcrAutoRecognizeManagerJobError
   {
      public OcrAutoRecognizeManagerJobError(int imagePageNumber, OcrAutoRecognizeManagerJobOperation operation, Exception exception)
      {
         ImagePageNumber = imagePageNumber;
         Operation = operation;
         Exception = exception;
      }

      public int ImagePageNumber { get; }
      public OcrAutoRecognizeManagerJobOperation Operation { get; }
      public Exception Exception { get; }
   }

   public class OcrAutoRecognizeJobProgressEventArgs : EventArgs
   {
      public OcrAutoRecognizeJobProgressEventArgs(IOcrAutoRecognizeJob job, IOcrProgressData data) { Job = job; Data = data; }
      public IOcrAutoRecognizeJob Job { get; }
      public IOcrProgressData Data { get; }
   }

   public class OcrAutoRecognizeRunJobEventArgs : EventArgs
   {
      public OcrAutoRecognizeRunJobEventArgs(IOcrAutoRecognizeJob job) { Job = job; }
      public IOcrAutoRecognizeJob Job { get; }
      public OcrAutoRecognizeManagerJobStatus Status { get; set; }
   }

   public class OcrAutoRecognizeJobOperationEventArgs : EventArgs
   {
      public OcrAutoRecognizeJobOperationEventArgs(IOcrAutoRecognizeJob job, OcrAutoRecognizeManagerJobOperation operation, bool postOperation,
         IOcrDocument document, IOcrPage page, int imagePageNumber, string ltdFileName, DocumentFormat format, string documentFileName,
         DocumentWriter documentWriterInstance)
      {
         Job = job; Operation = operation; PostOperation = postOperation; Document = document; Page = page;
         ImagePageNumber = imagePageNumber; LtdFileName = ltdFileName; Format = format; DocumentFileName = documentFileName;
         DocumentWriterInstance = documentWriterInstance;
      }

      public IOcrAutoRecognizeJob Job { get; }
      public OcrAutoRecognizeManagerJobOperation Operation { get; }
      public bool PostOperation { get; }
      public IOcrDocument Document { get; }
      public IOcrPage Page { get; }
      public int ImagePageNumber { get; }
      public string LtdFileName { get; }
      public DocumentFormat Format { get; }
      public string DocumentFileName { get; }
      public DocumentWriter DocumentWriterInstance { get; }
      public OcrAutoRecognizeManagerJobStatus Status { get; set; }
   }

   public class OcrException : Exception
   {
      public OcrException(string message, long code) : base(message) { Code = code; }
      public long Code { get; }
   }

   public class OcrSupportLockedException : Exception
   {
      public OcrSupportLockedException(OcrSupportLockedExceptionType type) : base("OCR support is locked: " + type) { Type = type; }
      public OcrSupportLockedExceptionType Type { get; }
   }
}
