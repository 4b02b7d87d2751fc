/*
 * Owns one session with the native Arabic recognition engine and the objects the rest of the
 * library reaches through it. Startup opens the native session, installs the progress callback,
 * takes or creates the codecs, writer and work folder, then initializes the five managers in a
 * fixed order. Shutdown undoes this in reverse. Other members guard themselves through
 * CheckStarted, and the native pointer and handle are valid only between Startup and Shutdown.
 */
using System;
using System.IO;
using Leadtools.Codecs;
using Leadtools.Forms.DocumentWriters;
using Leadtools.Forms.Ocr;
using Leadtools.Forms.Ocr.Arabic.Internal;

namespace Leadtools.Forms.Ocr.Arabic
{
   /// <summary>
   /// The Arabic OCR engine. The host creates it and calls Startup; every other member needs a
   /// started engine.
   /// </summary>
   public class OcrEngine : MarshalByRefObject, IOcrEngine
   {
      private bool _isStarted;
      private RasterCodecs _rasterCodecs;
      /// <summary>
      /// True only when Startup created the codecs itself; only those are disposed at shutdown,
      /// while codecs passed in by a caller are left to that caller.
      /// </summary>
      private bool _ownsRasterCodecs;
      private DocumentWriter _documentWriter;
      private string _workDirectory;
      private unsafe SDKHelper* _thHelper;
      /// <summary>
      /// Keeps the delegate handed to the native engine reachable, so the garbage collector cannot
      /// collect it while native code may still call it.
      /// </summary>
      private TH_WAITBAR_PROC _waitBar;
      private readonly OcrSettingManager _settingManager;
      private readonly OcrLanguageManager _languageManager;
      private readonly OcrDocumentManager _documentManager;
      private readonly OcrZoneManager _zoneManager;
      private readonly OcrAutoRecognizeManager _autoRecognizeManager;
      private readonly OcrWordUpdater _wordUpdater = new OcrWordUpdater();

      /// <summary>
      /// The managers exist from construction, so their properties work before Startup, but they
      /// are initialized only in Startup.
      /// </summary>
      public OcrEngine()
      {
         _settingManager = new OcrSettingManager(this);
         _languageManager = new OcrLanguageManager(this);
         _documentManager = new OcrDocumentManager(this);
         _zoneManager = new OcrZoneManager(this);
         _autoRecognizeManager = new OcrAutoRecognizeManager(this);
      }

      /// <summary>
      /// Starts the engine. A null codecs or writer makes the engine use its own; a null work
      /// directory means the system's temporary folder.
      /// </summary>
      public virtual unsafe void Startup(RasterCodecs rasterCodecs, DocumentWriter documentWriter, string workDirectory, string startupParameters)
      {
         if (_isStarted)
            throw new InvalidOperationException("The engine is already started");

         // The session struct lives in unmanaged memory so native calls can take its address; if
         // Open fails it is freed before the code is passed to ExceptionHelper.Check.
         SDKHelper* helper = (SDKHelper*)global::Module1.AllocateMemory((uint)sizeof(SDKHelper));
         IntPtr handle;
         TH_ERRCODE_T code = ThNativeMethods.Open(helper, &handle);
         if (code != TH_ERRCODE_T.TH_ERR_SUCCEEDED)
         {
            global::Module1.delete(helper);
            ExceptionHelper.Check(code);
         }
         helper->OcrHandle = handle;
         _thHelper = helper;
         _waitBar = new TH_WAITBAR_PROC(global::Module1.WaitBarCallback);
         ExceptionHelper.Check(ThNativeMethods.SetWaitBar(helper, handle, _waitBar, null));

         // Computed from the argument before the null check replaces it, so it records whether the
         // caller supplied codecs.
         _ownsRasterCodecs = rasterCodecs == null;
         _rasterCodecs = rasterCodecs ?? new RasterCodecs();
         _documentWriter = documentWriter ?? new DocumentWriter();
         _workDirectory = workDirectory ?? Path.GetTempPath();

         _settingManager.Initialize();
         _languageManager.Initialize();
         _documentManager.Initialize();
         _zoneManager.Initialize();
         _autoRecognizeManager.Initialize();
         // Set last, so if any step above throws the engine stays not started and a later Startup
         // call is not refused as a second start.
         _isStarted = true;
      }

      public virtual unsafe void Shutdown()
      {
         // Shutting down an engine that is not started does nothing, so Dispose after Shutdown is
         // harmless.
         if (!_isStarted)
            return;

         // Managers are released in the reverse of the order in which Startup initialized them.
         _autoRecognizeManager.DeInitialize();
         _zoneManager.DeInitialize();
         _documentManager.DeInitialize();
         _languageManager.DeInitialize();
         _settingManager.DeInitialize();

         // Closes the native session before the codecs are disposed and the references dropped.
         global::Module1.DestroySDKHelper(_thHelper, 1);
         _thHelper = null;
         if (_ownsRasterCodecs)
            _rasterCodecs.Dispose();
         _rasterCodecs = null;
         _documentWriter = null;
         _isStarted = false;
      }

      public virtual bool IsStarted
      {
         get { return _isStarted; }
      }

      public void Dispose()
      {
         Shutdown();
         GC.SuppressFinalize(this);
      }

      /// <summary>
      /// Throws when the engine is not started. With updateSettings, modified settings are first
      /// pushed to the native engine.
      /// </summary>
      internal void CheckStarted(bool updateSettings)
      {
         // The exception carries the invalid-handle code as its number.
         if (!_isStarted)
            throw new OcrException("The OCR engine must be started first", (long)TH_ERRCODE_T.TH_ERR_INVALID_HANDLE);

         if (updateSettings)
            _settingManager.UpdateEngine();
      }

      public virtual OcrEngineType EngineType
      {
         get { return OcrEngineType.Arabic; }
      }

      public virtual string WorkDirectory
      {
         get
         {
            CheckStarted(false);
            return _workDirectory;
         }
      }

      public virtual RasterCodecs RasterCodecsInstance
      {
         get
         {
            CheckStarted(false);
            return _rasterCodecs;
         }
      }

      public virtual DocumentWriter DocumentWriterInstance
      {
         get
         {
            CheckStarted(false);
            return _documentWriter;
         }
      }

      public virtual IOcrSettingManager SettingManager
      {
         get { return _settingManager; }
      }

      public virtual IOcrLanguageManager LanguageManager
      {
         get { return _languageManager; }
      }

      public virtual IOcrDocumentManager DocumentManager
      {
         get { return _documentManager; }
      }

      public virtual IOcrZoneManager ZoneManager
      {
         get { return _zoneManager; }
      }

      public virtual IOcrAutoRecognizeManager AutoRecognizeManager
      {
         get { return _autoRecognizeManager; }
      }

      /// <summary>The pages are handed to the native engine in this process.</summary>
      internal bool UseThunkServer
      {
         get { return false; }
      }

      internal unsafe SDKHelper* THHelper
      {
         get { return _thHelper; }
      }

      internal unsafe IntPtr OcrHandle
      {
         // Dereferences the session pointer, which is null before Startup and after Shutdown, so
         // it needs a started engine.
         get { return _thHelper->OcrHandle; }
      }

      internal string GetTemporaryFileName(string extension)
      {
         return _autoRecognizeManager.GetTemporaryFileName(extension);
      }

      internal OcrWordUpdater GetWordUpdater()
      {
         // One updater instance serves every caller of this engine.
         return _wordUpdater;
      }
   }
}
