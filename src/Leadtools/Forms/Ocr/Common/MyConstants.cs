/*
 * Holds fixed string names for an XML layout of OCR zones and of table cells. Every value is a
 * static read-only field, so callers read a name straight from the class without making an
 * instance, and no code can reassign it after type initialization.
 */
namespace Leadtools.Forms.Ocr.Common
{
   /// <summary>
   /// The class is internal by default and has no instance state. Its only job is to keep these
   /// names in one place, so writers and readers of the XML use the same spelling.
   /// </summary>
   class MyConstants
   {
      /// <summary>
      /// The constructor is empty because an instance holds no data. All members are static.
      /// </summary>
      public MyConstants()
      {
      }

      // Zones XML
      internal readonly static string _rootXmlName = "leadtools_ocr_zones";
      /// <summary>
      /// The per-page zones element. It sits under the root element named by _rootXmlName.
      /// </summary>
      internal readonly static string _zonesXmlName = "zones";
      internal readonly static string _pageNumberXmlName = "PageNumber";
      internal readonly static string _zoneXmlName = "zone";
      internal readonly static string _valuesName = "Values";
      internal readonly static string _valueName = "Value";
      internal readonly static string _idName = "Id";
      internal readonly static string _nameName = "Name";
      internal readonly static string _selectedName = "Selected";
      internal readonly static string _boundsName = "Bounds";
      internal readonly static string _zoneTypeName = "ZoneType";
      internal readonly static string _fillMethodName = "FillMethod";
      internal readonly static string _recognitionModuleName = "RecognitionModule";
      internal readonly static string _characterFiltersName = "CharacterFilters";
      internal readonly static string _userDictionarySectionNameName = "UserDictionarySectionName";
      internal readonly static string _recognitionOptionsName = "RecognitionOptions";
      internal readonly static string _afterRecognitionNotesName = "AfterRecognitionNotes";
      internal readonly static string _omrStateName = "OmrState";
      internal readonly static string _omrConfidenceName = "OmrConfidence";
      internal readonly static string _language = "Language";

      // Table XML
      internal readonly static string _cellsXmlName = "cells";
      /// <summary>
      /// This differs from _cellsXmlName only in the case of its first letter. XML names are
      /// case-sensitive, so code that must accept both spellings has to test each one separately.
      /// </summary>
      internal readonly static string _cellsXmlNameOld = "Cells";
      internal readonly static string _cellXmlName = "cell";
      internal readonly static string _cellTypeName = "CellType";
      /// <summary>
      /// The border style, width and color names below come in left, top, right and bottom sets of
      /// four, one name per cell side.
      /// </summary>
      internal readonly static string _leftBorderStyleName = "LeftBorderStyle";
      internal readonly static string _topBorderStyleName = "TopBorderStyle";
      internal readonly static string _rightBorderStyleName = "RightBorderStyle";
      internal readonly static string _bottomBorderStyleName = "BottomBorderStyle";
      internal readonly static string _leftBorderWidthName = "LeftBorderWidth";
      internal readonly static string _topBorderWidthName = "TopBorderWidth";
      internal readonly static string _rightBorderWidthName = "RightBorderWidth";
      internal readonly static string _bottomBorderWidthName = "BottomBorderWidth";
      internal readonly static string _backgroundColorName = "BackgroundColor";
      internal readonly static string _leftBorderColorName = "LeftBorderColor";
      internal readonly static string _topBorderColorName = "TopBorderColor";
      internal readonly static string _rightBorderColorName = "RightBorderColor";
      internal readonly static string _bottomBorderColorName = "BottomBorderColor"; 
   }
}
