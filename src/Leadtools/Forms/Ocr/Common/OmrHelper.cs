/*
 * Reads optical marks on a page and turns them into characters. RecognizeMarks measures dark
 * pixels inside each OMR zone of the page image and stores the state and confidence in the zone.
 * It also puts the state's character into that zone's character list, and it reports progress
 * through a callback helper that it holds only for the length of the call. GetRecognizedCharacters
 * builds page characters in which each OMR zone with a confidence above 0 gets a single character,
 * chosen from the OMR options by the zone's state.
 */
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

		private void Progress(Object sender, RasterCommandProgressEventArgs e)
		{
			// Copying the field to a local and checking IsUsed means progress is skipped outside
			// RecognizeMarks or when the helper is not in use.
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
		/// Reads each zone with the Omr fill method as filled or unfilled from the share of dark
		/// pixels inside its frame, writes the state and confidence back to the zone, and gives
		/// the zone one character, the state's recognition character.
		/// </summary>
		internal unsafe void RecognizeMarks(OcrPage ocrPage, List<IOcrZoneCharacters> zoneCharactersList, ProgressCallbackHelper callbackHelper)
		{
			OcrZoneCollection zones = (OcrZoneCollection)ocrPage.Zones;
			int omrCount = 0;
			foreach (OcrZone zone in zones)
			{
				if (zone.FillMethod == OcrZoneFillMethod.Omr)
					omrCount++;
			}
			// With no OMR zones, the method returns before starting the progress operation or
			// fetching the image.
			if (omrCount == 0)
				return;

			// The threshold is 0.1 plus 0.1 per step of the sensitivity's numeric value: a value
			// of 2 gives 0.3, so 30% dark pixels marks a zone filled.
			IOcrOmrOptions options = ocrPage.Document.Engine.ZoneManager.OmrOptions;
			// The more sensitive, the smaller the share of dark pixels that makes a mark filled.
			double threshold = 0.1 + 0.1 * (int)options.Sensitivity;
			_callbackHelper = callbackHelper;
			callbackHelper.BeginManualOperation(OcrProgressOperation.Recognize, 0, 100);
			RasterImage image = ocrPage.GetRasterImage();
			try
			{
				_BITMAPHANDLE* bitmap = (_BITMAPHANDLE*)image.CurrentBitmapHandle;
				int done = 0;
				for (int i = 0; i < zones.Count; i++)
				{
					OcrZone zone = zones[i];
					if (zone.FillMethod != OcrZoneFillMethod.Omr)
						continue;

					// A fifth of the box on each side is left out, so the frame is not counted.
					LeadRect bounds = zone.Bounds.ToRectangle(ocrPage.DpiX, ocrPage.DpiY);
					// A 50 by 30 pixel box gives margins of 10 and 6, so only the central 30 by 18
					// pixels are sampled; the loops also clip to the bitmap edges.
					int marginX = bounds.Width / 5, marginY = bounds.Height / 5;
					int dark = 0, total = 0;
					for (int y = Math.Max(0, bounds.Top + marginY); y < Math.Min(bitmap->Height, bounds.Bottom - marginY); y++)
					{
						byte* row = bitmap->Pointer + y * bitmap->BytesPerLine;
						for (int x = Math.Max(0, bounds.Left + marginX); x < Math.Min(bitmap->Width, bounds.Right - marginX); x++)
						{
							bool isDark;
							// At 1 bit per pixel the leftmost pixel is the high bit and a 0 bit is
							// dark, so x = 10 reads byte 1, bit 5. At 8 bits a value under 128 is
							// dark. Any other depth is read as three bytes per pixel, dark when
							// their sum is under 384.
							if (bitmap->BitsPerPixel == 1)
								isDark = ((row[x >> 3] >> (7 - (x & 7))) & 1) == 0;
							else if (bitmap->BitsPerPixel == 8)
								isDark = row[x] < 128;
							else
								isDark = row[x * 3] + row[x * 3 + 1] + row[x * 3 + 2] < 384;
							if (isDark)
								dark++;
							total++;
						}
					}
					// An empty sample area gives a ratio of 0, so the zone reads as Unfilled.
					double ratio = total > 0 ? (double)dark / total : 0;
					zone.OmrState = ratio >= threshold ? OcrOmrZoneState.Filled : OcrOmrZoneState.Unfilled;
					// Confidence grows with distance from the threshold and is clamped to 1
					// through 100; a ratio of 0.5 against 0.3 gives 100 × 0.2 / 0.7 × 2 ≈ 57.
					zone.OmrConfidence = Math.Max(1, Math.Min(100, (int)(100 * Math.Abs(ratio - threshold) / Math.Max(threshold, 1 - threshold) * 2)));
					zones.UpdateZoneInternal(i, zone);

					// zoneCharactersList must hold one entry per zone, in zone order, because it
					// is indexed by zone position.
					IOcrZoneCharacters zoneCharacters = zoneCharactersList[i];
					zoneCharacters.Clear();
					zoneCharacters.Add(new OcrCharacter()
					{
						Code = options.GetStateRecognitionCharacter(zone.OmrState),
						Confidence = zone.OmrConfidence,
						Bounds = zone.Bounds,
						Position = OcrCharacterPosition.Omr | OcrCharacterPosition.EndOfWord | OcrCharacterPosition.EndOfLine | OcrCharacterPosition.EndOfZone,
						FontSize = 9,
						Color = Leadtools.RasterColor.FromKnownColor(RasterKnownColor.Black),
					});

					// Progress counts only OMR zones, so 3 of them report 33, 66 and 100; a cancel
					// stops the loop and leaves later zones unchanged.
					RasterCommandProgressEventArgs e = new RasterCommandProgressEventArgs(++done * 100 / omrCount);
					Progress(this, e);
					if (e.Cancel)
						break;
				}
			}
			finally
			{
				// Also runs on cancel or error, ending the manual operation and clearing the
				// helper so later Progress calls do nothing.
				image.Dispose();
				callbackHelper.EndManualOperation();
				_callbackHelper = null;
			}
		}

      public IOcrPageCharacters GetRecognizedCharacters(IOcrPage ocrPage, IOcrPageCharacters pageCharacters)
      {
         List<IOcrZoneCharacters> zoneCharactersList = new List<IOcrZoneCharacters>();

         if (pageCharacters != null)
         {
            foreach (IOcrZoneCharacters zoneCharacters in pageCharacters)
            {
               zoneCharactersList.Add(zoneCharacters);
            }
         }

         IOcrZoneManager ocrZoneManager = null;
         OcrCharacter[] characters = new OcrCharacter[2];

         uint zoneCount = (uint)ocrPage.Zones.Count;
         for (uint i = 0; i < zoneCount; i++)
         {
            OcrZone ocrZone = ocrPage.Zones[(int)i];
            // OMR zones with a confidence of 0 keep whatever entry the list already has.
            if ((ocrZone.FillMethod == OcrZoneFillMethod.Omr) && (ocrZone.OmrConfidence > 0))
            {
               // The two template characters are built once, at the first qualifying zone, and
               // reused for every later one.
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
					character.Confidence = ocrZone.OmrConfidence;
					character.Bounds = ocrZone.Bounds;
					// Base is two thirds of the zone height in the zone's unit; for example, a
					// height of 30 gives 20.
					character.Base = new LogicalLength(ocrZone.Bounds.Height * 2 / 3, ocrZone.Bounds.Unit);

					OcrZoneCharacters zoneCharacters = new OcrZoneCharacters((int)i)
               {
                  character
               };

               // Zones without characters have no entry, so the entry is found by its zone index.
               zoneCharactersList[zoneCharactersList.FindIndex(z => z.ZoneIndex == (int)i)] = zoneCharacters;
            }
         }

         // The replacements go into the copied list, not into pageCharacters.
         return new OcrPageCharacters(ocrPage, zoneCharactersList);
      }
   }
}
