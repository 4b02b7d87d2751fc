/*
 * Checks the engine's life cycle and its four managers against fixed expectations: which calls
 * fail before Startup, what Startup fills in when given all-null arguments, and what the settings,
 * language, document and zone managers report once the engine runs. Most tests build engines
 * through StartedEngine, which gives each engine its own work folder. Two tests pair a started
 * engine with a fresh one, so state reaches the second engine only through Save and Load. The bare
 * OcrEngine is used where the unstarted state itself is under test.
 */
using System;
using System.IO;
using Leadtools.Forms.Ocr;
using Leadtools.Forms.Ocr.Arabic;
using Xunit;

namespace Leadtools.Forms.Ocr.Arabic.Tests
{
   public class EngineTests
   {
      /// <summary>
      /// The one boolean setting the settings tests exercise; RefusesSettingsOfTheWrongTypeOrName
      /// expects its name to be matched case-sensitively.
      /// </summary>
      private const string MultiThreading = "Recognition.Zoning.DisableMultiThreading";

      [Fact]
      public void StartsAndShutsDown()
      {
         // Startup with a null work folder is expected to fall back to the system temp path, which
         // is compared after Startup.
         string work = Path.GetTempPath();
         using (IOcrEngine engine = new OcrEngine())
         {
            Assert.False(engine.IsStarted);
            // Before Startup the managers can be reached as objects, yet these calls on them fail
            // with OcrException.
            Assert.Throws<OcrException>(() => engine.DocumentManager.CreateDocument());
            Assert.Throws<OcrException>(() => engine.SettingManager.GetSettingNames());
            Assert.Throws<OcrException>(() => engine.ZoneManager.OmrOptions.Sensitivity);
            Assert.Throws<OcrException>(() => engine.AutoRecognizeManager.MaximumPagesBeforeLtd);

            engine.Startup(null, null, null, null);
            Assert.True(engine.IsStarted);
            Assert.Equal(OcrEngineType.Arabic, engine.EngineType);
            Assert.Equal(work, engine.WorkDirectory);
            Assert.NotNull(engine.RasterCodecsInstance);
            Assert.NotNull(engine.DocumentWriterInstance);
            // A second Startup on a running engine is a state error, InvalidOperationException,
            // not an OcrException.
            Assert.Throws<InvalidOperationException>(() => engine.Startup(null, null, null, null));

            engine.Shutdown();
            Assert.False(engine.IsStarted);
            // Shutdown returns the engine to the unstarted state, so manager calls fail again as
            // they did before the first Startup.
            Assert.Throws<OcrException>(() => engine.LanguageManager.GetSupportedLanguages());

            // A shut down engine starts again.
            engine.Startup(null, null, work, null);
            // This time the temp path is passed explicitly, and the restarted engine again reports
            // Arabic as its only language.
            Assert.Equal(new[] { "ar" }, engine.LanguageManager.GetSupportedLanguages());
         }
      }

      [Fact]
      public void ReadsChangesSavesAndLoadsSettings()
      {
         // Two independent engines: settings changed on the first reach the second only through
         // the Save and Load calls below.
         using (StartedEngine started = new StartedEngine())
         using (StartedEngine fresh = new StartedEngine())
         {
            IOcrSettingManager settings = started.Engine.SettingManager;
            Assert.Contains(MultiThreading, settings.GetSettingNames());
            Assert.Equal(OcrSettingValueType.Boolean, settings.GetSettingValueType(MultiThreading));
            // The parent of a dotted name is a category marker, not a value, which is why the
            // refusal test expects reads and writes on it to fail.
            Assert.Equal(OcrSettingValueType.BeginCategory, settings.GetSettingDescriptor("Recognition.Zoning").ValueType);
            // The default is false, so a true read on the fresh engine later can only come from
            // the loaded stream.
            Assert.False(settings.GetBooleanValue(MultiThreading));

            settings.SetBooleanValue(MultiThreading, true);
            // GetValue gives a boolean as the text "True" or "False", and SetValue accepts that
            // same text further down.
            Assert.Equal("True", settings.GetValue(MultiThreading));
            MemoryStream stream = new MemoryStream();
            settings.Save(stream);
            // The stream is rewound after Save so that Load reads from the first byte written.
            stream.Position = 0;
            fresh.Engine.SettingManager.Load(stream);
            Assert.True(fresh.Engine.SettingManager.GetBooleanValue(MultiThreading));

            settings.SetValue(MultiThreading, "False");
            // The file lives in the started engine's work folder, so it is deleted when that
            // StartedEngine is disposed.
            string file = started.TempFile("xml");
            settings.Save(file);
            fresh.Engine.SettingManager.Load(file);
            Assert.False(fresh.Engine.SettingManager.GetBooleanValue(MultiThreading));
         }
      }

      [Fact]
      public void RefusesSettingsOfTheWrongTypeOrName()
      {
         using (StartedEngine started = new StartedEngine())
         {
            IOcrSettingManager settings = started.Engine.SettingManager;
            // A boolean setting refuses the integer and enum setters, whether the enum value is
            // given as a number or as text.
            Assert.Throws<ArgumentException>(() => settings.SetIntegerValue(MultiThreading, 1));
            Assert.Throws<ArgumentException>(() => settings.SetEnumValue(MultiThreading, 1));
            Assert.Throws<ArgumentException>(() => settings.SetEnumValue(MultiThreading, "True"));
            // The category name has no value of its own, so GetValue and SetValue on it fail with
            // ArgumentException, as an unknown name does.
            Assert.Throws<ArgumentException>(() => settings.GetValue("Recognition.Zoning"));
            Assert.Throws<ArgumentException>(() => settings.SetValue("Recognition.Zoning", "x"));
            Assert.Throws<ArgumentException>(() => settings.GetBooleanValue("No.Such.Setting"));
            Assert.Throws<ArgumentNullException>(() => settings.GetBooleanValue(null));
            // Text that isn't a boolean gives FormatException rather than ArgumentException, which
            // keeps bad text apart from a bad name or type.
            Assert.Throws<FormatException>(() => settings.SetValue(MultiThreading, "maybe"));
            // Name lookup is case-sensitive: the all-lowercase spelling of the known setting is
            // reported as unsupported.
            Assert.False(settings.IsSettingNameSupported("recognition.zoning.disablemultithreading"));
         }
      }

      [Fact]
      public void ListsAndEnablesLanguages()
      {
         using (StartedEngine started = new StartedEngine())
         {
            IOcrLanguageManager languages = started.Engine.LanguageManager;
            // Arabic is the engine's only language: it is both the sole supported and the sole
            // enabled one, with no additional languages.
            Assert.Equal(new[] { "ar" }, languages.GetSupportedLanguages());
            Assert.Equal(new[] { "ar" }, languages.GetEnabledLanguages());
            Assert.Empty(languages.GetAdditionalLanguages());
            Assert.True(languages.IsLanguageSupported("ar"));
            Assert.False(languages.IsLanguageSupported("en"));
            // Enabling several languages at once is unsupported; enabling "ar" alone is accepted.
            Assert.False(languages.SupportsEnablingMultipleLanguages);
            languages.EnableLanguages(new[] { "ar" });
            // With one candidate language the detector returns 0, even though the other arguments
            // are null.
            Assert.Equal(0, languages.DetectLanguage(null, new[] { "ar" }, null, 1));
         }
         // This engine was never started, yet the null argument is refused with
         // ArgumentNullException rather than OcrException.
         using (IOcrEngine engine = new OcrEngine())
            Assert.Throws<ArgumentNullException>(() => engine.LanguageManager.IsLanguageSupported(null));
      }

      [Fact]
      public void GivesEngineFormatsAndFonts()
      {
         using (StartedEngine started = new StartedEngine())
         {
            IOcrDocumentManager documents = started.Engine.DocumentManager;
            // Unicode text is the only engine format; its extension and friendly name are checked
            // here.
            Assert.Equal(new[] { "UnicodeText" }, documents.GetSupportedEngineFormats());
            Assert.Equal("txt", documents.GetEngineFormatFileExtension("UnicodeText"));
            Assert.Equal("Text", documents.GetEngineFormatFriendlyName("UnicodeText"));
            Assert.Equal("UnicodeText", documents.EngineFormat);
            // Choosing or querying any other format is a state error, InvalidOperationException,
            // not an argument error.
            Assert.Throws<InvalidOperationException>(() => documents.EngineFormat = "Rtf");
            Assert.Throws<InvalidOperationException>(() => documents.GetEngineFormatFileExtension("Rtf"));

            // There are six font slots, and a replacement must supply all six; null is accepted as
            // the language both when setting and when getting, and it reads back the list just
            // set.
            string[] fonts = documents.GetFontNames("ar");
            Assert.Equal(6, fonts.Length);
            documents.SetFontNames(null, new[] { "A", "B", "C", "D", "E", "F" });
            Assert.Equal("F", documents.GetFontNames(null)[5]);
            Assert.Throws<ArgumentException>(() => documents.SetFontNames("ar", new[] { "A" }));
            // Font names exist only for supported languages, so "en" is refused.
            Assert.Throws<ArgumentException>(() => documents.GetFontNames("en"));
            using (IOcrDocument document = documents.CreateDocument())
               Assert.Empty(document.Pages);
         }
      }

      [Fact]
      public void GivesZoneCapabilitiesAndOmrOptions()
      {
         using (StartedEngine started = new StartedEngine())
         using (StartedEngine fresh = new StartedEngine())
         {
            IOcrZoneManager zones = started.Engine.ZoneManager;
            // Image zones are missing from the supported list, and the expected array also fixes
            // the order of the three supported types.
            Assert.Equal(new[] { OcrZoneType.Text, OcrZoneType.Table, OcrZoneType.Graphic }, zones.GetSupportedZoneTypes());
            // Automatic and LocalBinarization fills and the OMR module are supported; Icr fill is
            // not.
            Assert.True(zones.IsFillMethodSupported(OcrZoneFillMethod.Automatic));
            Assert.True(zones.IsFillMethodSupported(OcrZoneFillMethod.LocalBinarization));
            Assert.False(zones.IsFillMethodSupported(OcrZoneFillMethod.Icr));
            Assert.True(zones.IsRecognitionModuleSupported(OcrZoneRecognitionModule.OpticalMarkRecognition));
            Assert.False(zones.IsZoneTypeSupported(OcrZoneType.Image));

            IOcrOmrOptions omr = zones.OmrOptions;
            // By default an unfilled mark reads as '0' and a filled one as '1'.
            Assert.Equal('0', omr.GetStateRecognitionCharacter(OcrOmrZoneState.Unfilled));
            Assert.Equal('1', omr.GetStateRecognitionCharacter(OcrOmrZoneState.Filled));
            // Three OMR values are changed on the first engine only, so the fresh engine can show
            // them only if the saved settings carry them.
            omr.SetStateRecognitionCharacter(OcrOmrZoneState.Filled, 'X');
            omr.Sensitivity = OcrOmrSensitivity.Low;
            omr.FrameDetectionMethod = OcrOmrFrameDetectionMethod.WithFrame;

            // OMR options are saved and loaded with the settings.
            MemoryStream stream = new MemoryStream();
            started.Engine.SettingManager.Save(stream);
            stream.Position = 0;
            fresh.Engine.SettingManager.Load(stream);
            IOcrOmrOptions loaded = fresh.Engine.ZoneManager.OmrOptions;
            Assert.Equal('X', loaded.GetStateRecognitionCharacter(OcrOmrZoneState.Filled));
            Assert.Equal(OcrOmrSensitivity.Low, loaded.Sensitivity);
            Assert.Equal(OcrOmrFrameDetectionMethod.WithFrame, loaded.FrameDetectionMethod);
         }
      }
   }
}
