using System;
using System.Collections.Generic;
using Leadtools.Forms.Ocr;

using Leadtools.Forms.Ocr.Arabic.Internal;
using Leadtools.Forms.Internal;

namespace Leadtools.Forms.Ocr.Arabic
{
   /// <summary>
   /// Zoning manager class
   /// </summary>
   /// <remarks>
   /// This class provides management for the zoning module of the OCR engine.
   /// </remarks>
   /// <autogeneratetoc>true</autogeneratetoc>
   public class OcrZoneManager : MarshalByRefObject, IOcrZoneManager
   {
      #region Class methods

      /// <summary>
      /// Initializes the zone manager
      /// </summary>
      /// <param name="engine">Parent OCR engine</param>
      internal OcrZoneManager(OcrEngine engine)
      {
         _engine = engine;
         // The OMR options are created here but are set up only in Initialize and torn down in
         // DeInitialize.
         _omrOptions = new OcrOmrOptions(this);
      }

      private OcrZoneManager()
      {
      }

      /// <summary>
      /// Initializes the zone manager
      /// </summary>      
      internal void Initialize()
      {
         (_omrOptions as OcrOmrOptions).Initialize();

         var recognitionModules = new List<OcrZoneRecognitionModule>();
         var fillMethods = new List<OcrZoneFillMethod>();

         // Always supported
         recognitionModules.Add(OcrZoneRecognitionModule.OpticalCharacterRecognition);
         // OMR is reported as supported, but CheckZoneIsSupported still requires the advanced
         // unlock before it can be used.
         recognitionModules.Add(OcrZoneRecognitionModule.OpticalMarkRecognition);
         fillMethods.Add(OcrZoneFillMethod.Automatic);
         fillMethods.Add(OcrZoneFillMethod.LocalBinarization);

         _supportedFillMethods = fillMethods.ToArray();
         _supportedRecognitionModules = recognitionModules.ToArray();
      }

      /// <summary>
      /// De-initializes the Zone manager
      /// </summary>      
      internal void DeInitialize()
      {
         (_omrOptions as OcrOmrOptions).DeInitialize();
      }

      internal void CheckIfOk()
      {
         _engine.CheckStarted(true);
      }

      /// <summary>
      /// The checks run in this order: zone type, module and fill method first, and only then the
      /// unlock check for advanced features.
      /// </summary>
      internal void CheckZoneIsSupported(OcrZone zone)
      {
         if (!IsZoneTypeSupported(zone.ZoneType))
            throw new InvalidOperationException("Unsupported zone type: " + zone.ZoneType.ToString());

         if (!IsRecognitionModuleSupported(zone.RecognitionModule))
            throw new InvalidOperationException("Unsupported recognition module: " + zone.RecognitionModule.ToString());

         if (!IsFillMethodSupported(zone.FillMethod))
            throw new InvalidOperationException("Unsupported fill method: " + zone.FillMethod.ToString());

         // OMR recognition and local binarization both need the advanced support type to be
         // unlocked. The other modules and fill methods do not need it.
         if(zone.RecognitionModule == OcrZoneRecognitionModule.OpticalMarkRecognition || zone.FillMethod == OcrZoneFillMethod.LocalBinarization)
         {
            // Make sure advanced support is unlocked
            SupportHelper.CheckIfSupportIsUnlocked(RasterSupportType.OcrAdvanced);
         }
      }
      #endregion

      #region IOcrZoneManager Members
      /// <summary>
      /// Gets all zone types supported by the engine
      /// </summary>
      /// <returns>Array containing all zone types that are supported in this engine</returns>
      public virtual OcrZoneType[] GetSupportedZoneTypes()
      {
         CheckIfOk();

         // This is a shared static array and is returned without a copy.
         return _supportedZoneTypes;
      }

      /// <summary>
      /// Queries if a zone type is supported in the engine
      /// </summary>
      /// <param name="zoneType">Zone type to query for support</param>
      /// <returns>true if the zone type is supported</returns>
      public virtual bool IsZoneTypeSupported(OcrZoneType zoneType)
      {
         CheckIfOk();

         foreach (OcrZoneType val in _supportedZoneTypes)
         {
            if (zoneType == val)
               return true;
         }

         return false;
      }

      /// <summary>
      /// Gets all recognition modules supported by the engine
      /// </summary>
      /// <returns>Array containing all recognition modules that are supported in the engine</returns>
      public virtual OcrZoneRecognitionModule[] GetSupportedRecognitionModules()
      {
         CheckIfOk();

         return _supportedRecognitionModules;
      }

      /// <summary>
      /// Queries if a recognition module is supported in the engine
      /// </summary>
      /// <param name="recognitionModule">recognition module to query for support</param>
      /// <returns>true if the recognition module is supported</returns>
      public virtual bool IsRecognitionModuleSupported(OcrZoneRecognitionModule recognitionModule)
      {
         CheckIfOk();

         foreach (OcrZoneRecognitionModule val in _supportedRecognitionModules)
         {
            if (recognitionModule == val)
               return true;
         }

         return false;
      }

      /// <summary>
      /// Gets all recognition modules that are additional and not supported by the engine
      /// </summary>
      /// <returns>Array containing all additional recognition modules that are not supported in the engine</returns>
      public virtual OcrZoneRecognitionModule[] GetAdditionalRecognitionModules()
      {
         // This engine lists no additional modules and does not check whether it has started.
         return new OcrZoneRecognitionModule[] { };
      }

      /// <summary>
      /// Gets all fill methods that are supported in the engine
      /// </summary>
      /// <returns>Array containing all fill methods that are supported in the engine</returns>
      public virtual OcrZoneFillMethod[] GetSupportedFillMethods()
      {
         CheckIfOk();

         return _supportedFillMethods;
      }

      /// <summary>
      /// Queries if a fill method is supported in the engine
      /// </summary>
      /// <param name="fillMethod">Fill method to query for support</param>
      /// <returns>true if the fill method is supported</returns>
      public virtual bool IsFillMethodSupported(OcrZoneFillMethod fillMethod)
      {
         CheckIfOk();

         foreach (OcrZoneFillMethod val in _supportedFillMethods)
         {
            if (fillMethod == val)
               return true;
         }

         return false;
      }

      /// <summary>
      /// Gets all fill methods that are not supported in the engine
      /// </summary>
      /// <returns>Array containing all additional fill methods that are not supported in the engine</returns>
      public virtual OcrZoneFillMethod[] GetAdditionalFillMethods()
      {
         // As with modules, no additional fill methods are listed, and the started check is
         // skipped.
         return new OcrZoneFillMethod[] { };
      }

      /// <summary>
      /// The zone types are fixed for every instance, unlike modules and fill methods, which are
      /// built in Initialize.
      /// </summary>
      private static readonly OcrZoneType[] _supportedZoneTypes = new OcrZoneType[] {
         OcrZoneType.Text,
         OcrZoneType.Table,
         OcrZoneType.Graphic,
         };

      /// <summary>
      /// Gets OMR-specific zone options that are used to customize OMR recognition
      /// </summary>
      public virtual IOcrOmrOptions OmrOptions
      {
         get { return _omrOptions; }
      }

      #endregion

      #region Private fields

      private OcrEngine _engine;
      private OcrZoneFillMethod[] _supportedFillMethods;
      private OcrZoneRecognitionModule[] _supportedRecognitionModules;
      private IOcrOmrOptions _omrOptions;
      #endregion
   }
}
