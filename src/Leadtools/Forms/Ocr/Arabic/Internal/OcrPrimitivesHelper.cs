/*
 * Moves data between the native recognition library and the managed OCR types. ErrorHelper maps
 * native status codes to messages, and ExceptionHelper puts those messages in its exceptions.
 * ZonesHelper runs layout analysis, reads the regions found back as zones, and writes zones out as
 * native regions. Both directions use raw byte offsets in the region record: the rectangle is four
 * ints at 0, 4, 8 and 12, and the type is the byte at 16. LettersHelper turns one native character
 * node into an OcrCharacter.
 */
using System;
using Leadtools;
using Leadtools.Forms;
using Leadtools.Internal;

namespace Leadtools.Forms.Ocr.Arabic.Internal
{
	internal static class ErrorHelper
	{
		/// <summary>
		/// Codes with no case, such as 19 to 23 or any negative value, get "Failure".
		/// </summary>
		public static string GetString(long code)
		{
			switch (code)
			{
				case 0:
					return "Successful operation: no error";

				case 1:
					return "generic error";

				case 2:
					return "unsupported feature";

				case 3:
					return "invalid parameter error";

				case 4:
					return "memory is not enough";

				case 5:
					return "open file error";

				case 6:
					return "create file error";

				case 7:
					return "write file error";

				case 8:
					return "read file error";

				case 9:
					return "not binary image";

				case 10:
					return "no filter associated with extentation";

				case 11:
					return "load filter error";

				case 12:
					return "invalid filter";

				case 13:
					return "not supported format";

				case 14:
					return "invalid format";

				case 15:
					return "user abort while recognition";

				case 16:
					return "read recognition library error";

				case 17:
					return "recognition library is not exist";

				case 18:
					return "too many regions result when layout analysis";

				case 24:
					return "top or bottom horizontal line not found";

				case 25:
					return "the slope of line too large";

				case 26:
					return "frame has not been detected, so can not add virtualline";

				case 27:
					return "too many lines";

				case 28:
					return "too many pages in batch processing list";

				case 29:
					return "function failed";

				case 100:
					return "invalid OCR handle";

				case 101:
					return "no image";

				case 102:
					return "load recognition/postprocessing/Convcode DLL error";

				case 103:
					return "this region is not a table region";

				case 104:
					return "this region is a table region but contains no data";

				case 105:
					return "this line is not valid (neither horizontal nor vertical or type is not match)";

				case 106:
					return "angle is too large, can not rotate image";

				case 107:
					return "unable to determine orientation";

				default:
					return "Failure";
			}
		}
	}

	internal static class ZonesHelper
	{
		public static unsafe void AutoZone(OcrEngine engine, TH_IMAGE_T* himage, OcrZoneParser zoneParser, OcrZoneFillMethod fillMethod)
		{
			// Passes the product of the two ints at offsets 4 and 8 of the image record as the
			// size; the status goes through ExceptionHelper.Check, so a failing analysis throws.
			byte* image = (byte*)himage;
			int imageSize = *(int*)(image + 8) * *(int*)(image + 4);
			ExceptionHelper.Check(ThNativeMethods.LayoutAnalysis(engine.THHelper, engine.OcrHandle, himage, imageSize, 1));
		}

		/// <summary>
		/// Adds a zone for each region that layout analysis found, in the unit asked for.
		/// </summary>
		public static unsafe void FindZones(OcrEngine engine, IOcrZoneCollection zones, int dpiX, int dpiY, LogicalUnit unit)
		{
			int count;
			ExceptionHelper.Check(ThNativeMethods.GetRegionCount(engine.THHelper, engine.OcrHandle, &count));
			// Regions are read in index order, so zone i added here matches native region i.
			for (int i = 0; i < count; i++)
			{
				TH_REGION_T region;
				GetZoneInfo(engine, i, &region);

				OcrZone zone = new OcrZone();
				// The region's first 16 bytes are treated as a rectangle and converted with the
				// given resolution into the requested unit.
				zone.Bounds = Helper.Convert((tagRECT*)&region, dpiX, dpiY, unit);
				switch (*((byte*)&region + 16))
				{
					case 2:
						zone.ZoneType = OcrZoneType.Table;
						break;
					case 3:
						zone.ZoneType = OcrZoneType.Graphic;
						break;
					// Any type byte other than 2 or 3, including the 4 that UpdateZoneMembers
					// writes for text, reads back as Text.
					default:
						zone.ZoneType = OcrZoneType.Text;
						break;
				}
				zone.FillMethod = OcrZoneFillMethod.Default;
				zone.RecognitionModule = OcrZoneRecognitionModule.OpticalCharacterRecognition;
				((OcrZoneCollection)zones).AddZoneInternal(zone);
			}
		}

		/// <summary>
		/// Hands the zones, in order, to the native engine as its regions.
		/// </summary>
		public static unsafe void UpdateAllZonesToEngine(OcrEngine engine, IOcrZoneCollection zones, int dpiX, int dpiY)
		{
			int count = zones.Count;
			// At least one record is allocated, so a zone count of 0 still yields a buffer, and
			// the engine is told there are 0 regions.
			TH_REGION_T* regions = (TH_REGION_T*)global::Module1.AllocateMemory((uint)(Math.Max(1, count) * sizeof(TH_REGION_T)));
			try
			{
				for (int i = 0; i < count; i++)
				{
					// Each record is zeroed first, so bytes that UpdateZoneMembers does not set
					// stay 0; this includes the type byte for a zone type it does not list.
					global::Module1.FillRegion(regions + i, 0, (uint)sizeof(TH_REGION_T));
					UpdateZoneMembers(zones[i], regions + i, dpiX, dpiY);
				}
				ExceptionHelper.Check(ThNativeMethods.SetRegions(engine.THHelper, engine.OcrHandle, regions, count));
			}
			finally
			{
				// Runs even when Check throws on SetRegions, so the buffer is freed on every path.
				global::Module1.delete(regions);
			}
		}

		public static unsafe void GetZoneInfo(OcrEngine engine, int index, TH_REGION_T* rgn)
		{
			// Clears the 20-byte record first, so fields the engine leaves unset read as 0.
			LtSystemExports.L_MemorySet((void*)rgn, 0, 20u);
			ExceptionHelper.Check(ThNativeMethods.GetRegionInfo(engine.THHelper, engine.OcrHandle, index, rgn));
		}

		internal static unsafe void UpdateZoneMembers(OcrZone zone, TH_REGION_T* rgn, int dpiX, int dpiY)
		{
			byte* region = (byte*)rgn;
			*(sbyte*)(region + 17) = 0;

			switch (zone.ZoneType)
			{
				case OcrZoneType.Text:
					*(sbyte*)(region + 16) = 4;
					break;

				case OcrZoneType.Table:
					*(sbyte*)(region + 16) = 2;
					break;

				case OcrZoneType.Graphic:
					*(sbyte*)(region + 16) = 3;
					break;
			}

			// Bounds are converted at the given resolution, normalized by FixRectangle, and stored
			// as left, top, right and bottom; a zone at X 10 with width 40 stores 10 and 50.
			LeadRect rect = Helper.FixRectangle(zone.Bounds.ToRectangle((double)dpiX, (double)dpiY));
			*(int*)region = rect.X;
			*(int*)(region + 4) = rect.Y;
			*(int*)(region + 8) = rect.Right;
			*(int*)(region + 12) = rect.Bottom;
		}
	}

	internal static class LettersHelper
	{
		public static unsafe OcrCharacter Convert(TH_CHARNODE_T* letter)
		{
			byte* node = (byte*)letter;

			OcrCharacter character = new OcrCharacter();
			character.Code = (char)(*(ushort*)node);
			character.GuessCode2 = char.MinValue;
			character.GuessCode3 = char.MinValue;
			character.LeadingSpaces = 0;
			character.LeadingSpacesConfidence = 0;
			character.FontSize = 1;
			character.Confidence = 100;
			character.WordIsCertain = false;

			int left = *(int*)(node + 4);
			int top = *(int*)(node + 8);
			// The node holds left, top, right and bottom at offsets 4 to 16, and width and height
			// are derived from them in pixels; for example, left 10 and right 25 give a width of
			// 15.
			character.Bounds = new LogicalRectangle(left, top, *(int*)(node + 12) - left, *(int*)(node + 16) - top, LogicalUnit.Pixel);

			OcrCharacterFontStyle fontStyle = OcrCharacterFontStyle.None;
			// Attribute bits at offset 24 combine: a node with 0x100 and 0x400 set gives Italic |
			// Underline, and no set bits leaves None.
			uint attributes = (uint)(*(int*)(node + 24));
			if ((attributes & 0x100) == 0x100)
				fontStyle = OcrCharacterFontStyle.Italic;
			if ((attributes & 0x200) == 0x200)
				fontStyle |= OcrCharacterFontStyle.Bold;
			if ((attributes & 0x400) == 0x400)
				fontStyle |= OcrCharacterFontStyle.Underline;
			if ((attributes & 0x1000) == 0x1000)
				fontStyle |= OcrCharacterFontStyle.Serif;
			if ((attributes & 0x2000) == 0x2000)
				fontStyle |= OcrCharacterFontStyle.SansSerif;
			character.FontStyle = fontStyle;

			character.Position = OcrCharacterPosition.None;
			character.Color = RasterColor.FromKnownColor(RasterKnownColor.Black);
			character.Language1 = "ar";
			character.Language2 = null;
			return character;
		}
	}
}
