using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using Leadtools;
using Leadtools.Forms;
using Leadtools.Forms.Ocr.Arabic;
using Leadtools.Forms.Ocr.Arabic.Internal;
using System.Runtime.InteropServices;
using Leadtools.Forms.Internal;

namespace Leadtools.Forms.Ocr.Arabic
{
   /// <summary>Class which encapsulates optional mark recognition options.</summary>
   public class OcrOmrOptions : MarshalByRefObject, IOcrOmrOptions
   {
		/// <summary>
		/// The owner is null only for instances made by the private constructor, and every public
		/// member then throws.
		/// </summary>
		private OcrZoneManager _owner;
		private OcrOmrFrameDetectionMethod _frameDetectionMethod;
		private OcrOmrSensitivity _sensitivity;
		private char[] _stateRecognitionCharacter;

		internal OcrOmrOptions(OcrZoneManager owner)
		{
			_owner = owner;
		}

		private OcrOmrOptions()
		{			
		}

		/// <summary>
		/// Must run before the state characters are read or written, since the array is created
		/// only here.
		/// </summary>
		internal void Initialize()
      {
         _frameDetectionMethod = OcrOmrFrameDetectionMethod.Auto;
         _sensitivity = OcrOmrSensitivity.Highest;
         // Indexed by OcrOmrZoneState: Unfilled holds '0' and Filled holds '1'.
         _stateRecognitionCharacter = new char[]
         {
            '0', // Unfilled
            '1', // Filled
         };
      }

		internal void DeInitialize()
		{
		}

		/// <summary>
		/// Throws when there is no owner, then lets the owner run its own validity check.
		/// </summary>
		private void CheckIfOk()
		{
			OcrZoneManager owner = _owner;
			if (owner == null)
				throw new InvalidOperationException("OMR Options not part of a valid OcrZoneManager object");

			owner.CheckIfOk();
		}

      /// <summary>Gets or sets the OMR frame detection method.</summary>
      /// <value>An <see cref="Leadtools.Forms.Ocr.Arabic.OcrOmrFrameDetectionMethod"/> value which indicates the OMR frame detection method.</value>
      public virtual OcrOmrFrameDetectionMethod FrameDetectionMethod
      {
			get
			{
				CheckIfOk();
				return _frameDetectionMethod;
			}

			set
			{
				CheckIfOk();
				_frameDetectionMethod = value;
			}
      }

      /// <summary>Gets or sets the OMR zone state recognition sensitivity.</summary>
      /// <value>An <see cref="Leadtools.Forms.Ocr.Arabic.OcrOmrSensitivity"/> value which indicates the OMR zone state recognition sensitivity.</value>
      public virtual OcrOmrSensitivity Sensitivity
      {
			get
			{
				CheckIfOk();
				return _sensitivity;
			}

			set
			{
				CheckIfOk();
				_sensitivity = value;
			}
      }

      /// <summary>Gets the character associated with the specified OMR zone state.</summary>
      /// <param name="state">An <see cref="Leadtools.Forms.Ocr.Arabic.OcrOmrZoneState"/> value which indicates the OMR zone state for which the recognition character will be retrieved.</param>
      /// <returns>The character associated with the specified OMR zone state.</returns>
      [return: MarshalAs(UnmanagedType.U2)]
      public virtual char GetStateRecognitionCharacter(OcrOmrZoneState state)
      {
			CheckIfOk();
         // A state value outside the array's range throws IndexOutOfRangeException.
         return _stateRecognitionCharacter[(int)state];
      }

      /// <summary>Sets the character associated with the specified OMR zone state.</summary>
      /// <param name="state">An <see cref="Leadtools.Forms.Ocr.Arabic.OcrOmrZoneState"/> value which indicates the OMR zone state for which the recognition character will be set.</param>
      /// <param name="value">The character associated with the specified OMR zone state.</param>
      public virtual void SetStateRecognitionCharacter(OcrOmrZoneState state, [MarshalAs(UnmanagedType.U2)] char value)
      {
			CheckIfOk();
         _stateRecognitionCharacter[(int)state] = value;
      }
		#region XML

		private static string _valuesXmlName = "values";
		private static string _valueXmlName = "value";

		private static string _frameDetectionMethodXmlName = "frame_detection_method";
		private static string _sensitivityXmlName = "sensitivity";
		private static string _stateRecognitionUnfilledCharacterXmlName = "state_recognition_unfilled_character";
		private static string _stateRecognitionFilledCharacterXmlName = "state_recognition_filled_character";

		/// <summary>
		/// Writes four name and value pairs inside a single values element added under element.
		/// </summary>
		internal void WriteXml(XmlDocument document, XmlElement element)
		{
			// Create values element
			XmlElement valuesElement = document.CreateElement(_valuesXmlName);

			// Add frame detection method value
			valuesElement.AppendChild(XmlHelper.CreateValueElement(
					document, _valueXmlName,
					_frameDetectionMethodXmlName, StringHelper.FromEnum(_frameDetectionMethod)));

			// Add sensitivity value
			valuesElement.AppendChild(XmlHelper.CreateValueElement(
					document, _valueXmlName,
					_sensitivityXmlName, StringHelper.FromEnum(_sensitivity)));

			// Add state recognition unfilled character value
			valuesElement.AppendChild(XmlHelper.CreateValueElement(
					document, _valueXmlName,
					_stateRecognitionUnfilledCharacterXmlName, StringHelper.FromCharacter(_stateRecognitionCharacter[(int)OcrOmrZoneState.Unfilled])));

			// Add state recognition filled character value
			valuesElement.AppendChild(XmlHelper.CreateValueElement(
					document, _valueXmlName,
					_stateRecognitionFilledCharacterXmlName, StringHelper.FromCharacter(_stateRecognitionCharacter[(int)OcrOmrZoneState.Filled])));

			// Append values element
			element.AppendChild(valuesElement);
		}

		/// <summary>
		/// Keys it does not know are skipped, and a value missing from the XML keeps its current
		/// setting.
		/// </summary>
		internal void ReadXml(XPathNavigator nav)
		{
			foreach (KeyValuePair<string, string> pair in XmlHelper.ReadValues(nav, _valuesXmlName, _valueXmlName))
			{
				if (pair.Key == _frameDetectionMethodXmlName)
				{
					_frameDetectionMethod = StringHelper.ToEnum<OcrOmrFrameDetectionMethod>(pair.Value);
				}
				else if (pair.Key == _sensitivityXmlName)
				{
					_sensitivity = StringHelper.ToEnum<OcrOmrSensitivity>(pair.Value);
				}
				else if (pair.Key == _stateRecognitionUnfilledCharacterXmlName)
				{
					// Needs Initialize to have run first, since the array is created there.
					_stateRecognitionCharacter[(int)OcrOmrZoneState.Unfilled] = StringHelper.ToCharacter(pair.Value);
				}
				else if (pair.Key == _stateRecognitionFilledCharacterXmlName)
				{
					_stateRecognitionCharacter[(int)OcrOmrZoneState.Filled] = StringHelper.ToCharacter(pair.Value);
				}
			}
		}

		#endregion XML
   }
}
