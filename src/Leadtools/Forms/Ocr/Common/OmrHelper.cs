using System;
using System.Collections.Generic;
using Leadtools.Forms;
using Leadtools.Forms.Ocr;
using Leadtools.Forms.Ocr.Arabic;
using Leadtools.ImageProcessing;
using Leadtools.Forms.Ocr.Arabic.Internal;

namespace Leadtools.Forms.Ocr.Common
{
   internal sealed class OmrHelper
   {
		private ProgressCallbackHelper _callbackHelper;
		
		public OmrHelper()
		{
		}

		/// <summary>
		/// The callback helper is read into a local once for the null and use checks.
		/// </summary>
		private void Progress(Object sender, RasterCommandProgressEventArgs e)
		{
			ProgressCallbackHelper callbackHelper = _callbackHelper;
			if (callbackHelper != null && callbackHelper.IsUsed)
			{
				_callbackHelper.AdvanceManualOperation(e.Percent);
				if (_callbackHelper.IsCanceled)
				{
					e.Cancel = true;
				}
			}
		}

      /// <summary>
      /// Replaces the characters of each OMR zone with a single character for its filled or
      /// unfilled state; other zones keep their existing results.
      /// </summary>
      public IOcrPageCharacters GetRecognizedCharacters(IOcrPage ocrPage, IOcrPageCharacters pageCharacters)
      {
         List<IOcrZoneCharacters> zoneCharactersList = new List<IOcrZoneCharacters>();

         // When pageCharacters is null the list starts empty, so the indexed write further down
         // would throw for any OMR zone.
         if (pageCharacters != null)
         {
            foreach (IOcrZoneCharacters zoneCharacters in pageCharacters)
            {
               zoneCharactersList.Add(zoneCharacters);
            }
         }

         IOcrZoneManager ocrZoneManager = null;
         OcrCharacter[] characters = new OcrCharacter[2];

         // Zones whose OMR confidence is 0 or less are skipped.
         uint zoneCount = (uint)ocrPage.Zones.Count;
         for (uint i = 0; i < zoneCount; i++)
         {
            OcrZone ocrZone = ocrPage.Zones[(int)i];
            if ((ocrZone.FillMethod == OcrZoneFillMethod.Omr) && (ocrZone.OmrConfidence > 0))
            {
               // The two template characters are built only once, when the first OMR zone is
               // found.
               if (ocrZoneManager == null)
               {
						ocrZoneManager = ocrPage.Document.Engine.ZoneManager;
						characters[(int)OcrOmrZoneState.Unfilled] = new OcrCharacter()
						{
							Code = char.MinValue,
							Confidence = 0,
							Bounds = LogicalRectangle.Empty,
							Base = LogicalLength.Empty,
							WordIsCertain = true,
							GuessCode2 = char.MinValue,
							GuessCode3 = char.MinValue,
							Position = OcrCharacterPosition.Omr,
							CellIndex = 0,
							LeadingSpaces = 0,
							LeadingSpacesConfidence = 0,
							FontSize = 9,
							FontStyle = OcrCharacterFontStyle.None,
							Color = Leadtools.RasterColor.FromKnownColor(RasterKnownColor.Black),
						};
						characters[(int)OcrOmrZoneState.Unfilled].Code = ocrZoneManager.OmrOptions.GetStateRecognitionCharacter(OcrOmrZoneState.Unfilled);
						// OcrCharacter is assigned by value here, so the Filled template is a
						// separate copy whose code can then be changed on its own.
						characters[(int)OcrOmrZoneState.Filled] = characters[(int)OcrOmrZoneState.Unfilled];
						characters[(int)OcrOmrZoneState.Filled].Code = ocrZoneManager.OmrOptions.GetStateRecognitionCharacter(OcrOmrZoneState.Filled);
               }

					OcrCharacter character = new OcrCharacter();
					if (ocrZone.OmrState == OcrOmrZoneState.Filled)
					{
						character = characters[(int)OcrOmrZoneState.Filled];
					}
					else
					{
						character = characters[(int)OcrOmrZoneState.Unfilled];				
					}
					// Confidence and bounds come from the zone, so each zone gets its own copy of
					// the template.
					character.Confidence = ocrZone.OmrConfidence;
					character.Bounds = ocrZone.Bounds;
					// The baseline is set at two thirds of the zone height, e.g. 30 gives 20.
					character.Base = new LogicalLength(ocrZone.Bounds.Height * 2 / 3, ocrZone.Bounds.Unit);

					OcrZoneCharacters zoneCharacters = new OcrZoneCharacters((int)i)
               {
                  character
               };

               // The zone's entry is replaced by index, so the list must already hold one entry
               // for each zone.
               zoneCharactersList[(int)i]= zoneCharacters;
            }
         }

         return new OcrPageCharacters(ocrPage, zoneCharactersList);
      }
   }
}
