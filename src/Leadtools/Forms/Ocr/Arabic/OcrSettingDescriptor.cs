using System;
using System.Runtime.InteropServices;
using Leadtools.Forms.Ocr.Arabic;
using Leadtools.Forms.Ocr.Arabic.Internal;

namespace Leadtools.Forms.Ocr.Arabic
{
   /// <summary>Describes a read-only OCR setting.</summary>
   public class OcrSettingDescriptor : MarshalByRefObject, IOcrSettingDescriptor
   {
		#region Data members
      /// <summary>
      /// Which of the fields below hold data depends on the value type; the others keep their
      /// defaults.
      /// </summary>
      string _name;
      OcrSettingValueType _valueType;
      string _friendlyName;

      // OcrSettingValueType.Integer
      string _units;
      int _integerMinimumValue;
      int _integerMaximumValue;

      // OcrSettingValueType.Enum
      bool _enumIsFlags;
      string[] _enumMemberFriendlyNames;

      // OcrSettingValueType.Double
      double _doubleMinimumValue;
      double _doubleMaximumValue;

      // OcrSettingValueType.String
      bool _stringNullAllowed;
      int _stringMaximumLength;
		#endregion

		#region Properties

      /// <summary>Gets the name of the setting.</summary>
      public virtual String Name
      {
         get { return _name; }
      }

      /// <summary>Gets the type of the setting.</summary>
      public virtual OcrSettingValueType ValueType
      {
         get { return _valueType; }
      }

      /// <summary>Gets the friendly name of the setting.</summary>
      public virtual String FriendlyName
      {
         get { return _friendlyName; }
      }

      /// <summary>Gets the units of the setting. This property is used with setting types <see cref="Leadtools.Forms.Ocr.Arabic.OcrSettingValueType.Integer"/> and <see cref="Leadtools.Forms.Ocr.Arabic.OcrSettingValueType.Double"/>.</summary>
      public virtual String Units
      {
         get { return _units; }
      }

      /// <summary>Gets the minimum value of the setting. This property is used with setting types <see cref="Leadtools.Forms.Ocr.Arabic.OcrSettingValueType.Integer"/> and <see cref="Leadtools.Forms.Ocr.Arabic.OcrSettingValueType.Double"/>.</summary>
      public virtual int IntegerMinimumValue
      {
         get { return _integerMinimumValue; }
      }

      /// <summary>Gets the maximum value of the setting. This property is used with setting types <see cref="Leadtools.Forms.Ocr.Arabic.OcrSettingValueType.Integer"/> and <see cref="Leadtools.Forms.Ocr.Arabic.OcrSettingValueType.Double"/>.</summary>
      public virtual int IntegerMaximumValue
      {
         get { return _integerMaximumValue; }
      }

      /// <summary>Gets whether the setting is flags. This property is used with the setting type <see cref="Leadtools.Forms.Ocr.Arabic.OcrSettingValueType.Enum"/>.</summary>
      /// <remarks>If the setting is enum as flags, it means that its values are combined with a bitwise OR operation. Otherwise, the setting is a single value.</remarks>
      public virtual bool EnumIsFlags
      {
         [return: MarshalAs(UnmanagedType.U1)]
         get { return _enumIsFlags; }
      }

      /// <summary>Gets an array of the friendly names of the enumeration values.</summary>
      public virtual String[] GetEnumMemberFriendlyNames()
      {
         return _enumMemberFriendlyNames;
      }

      /// <summary>Gets an array of the enumeration values.</summary>
      public virtual int[] GetEnumMemberValues()
      {
         // Values are derived from the position of each friendly name rather than stored.
         if (_valueType != OcrSettingValueType.Enum)
            throw new InvalidOperationException("Must be used on a setting with type OcrSettingValueType.Enum");

         // An enum built with no names still holds one empty string after the split, so the array
         // is never empty and index 0 always exists.
         int n = _enumMemberFriendlyNames.Length;
         int[] results = new int[n];
         // The first member is always 0. For flags, member i is 1 << (i - 1), so names "None,A,B"
         // give 0, 1, 2; otherwise member i is i, giving 0, 1, 2 as well but 3 for a fourth name.
         results[0] = 0;
         for (int i = 1; i < n; i++)
         {
            results[i] = _enumIsFlags ? (i != 0 ? 1 << (i - 1) : 0) : i;
         }
         return results;
      }

      /// <summary>Gets the minimum value of the setting. This property is used with setting types <see cref="Leadtools.Forms.Ocr.Arabic.OcrSettingValueType.Integer"/> and <see cref="Leadtools.Forms.Ocr.Arabic.OcrSettingValueType.Double"/>.</summary>
      public virtual double DoubleMinimumValue
      {
         get { return _doubleMinimumValue; }
      }

      /// <summary>Gets the maximum value of the setting. This property is used with setting types <see cref="Leadtools.Forms.Ocr.Arabic.OcrSettingValueType.Integer"/> and <see cref="Leadtools.Forms.Ocr.Arabic.OcrSettingValueType.Double"/>.</summary>
      public virtual double DoubleMaximumValue
      {
         get { return _doubleMaximumValue; }
      }

      /// <summary>Gets whether the setting is null allowed. This property is used with the setting type <see cref="Leadtools.Forms.Ocr.Arabic.OcrSettingValueType.String"/>.</summary>
      public virtual bool StringNullAllowed
      {
         [return: MarshalAs(UnmanagedType.U1)]
         get { return _stringNullAllowed; }
      }

      /// <summary>Gets the maximum length of the setting. This property is used with the setting type <see cref="Leadtools.Forms.Ocr.Arabic.OcrSettingValueType.String"/>.</summary>
      public virtual int StringMaximumLength
      {
          get { return _stringMaximumLength; }
      }
      #endregion Properties

      #region Private, internal methods
      /// <summary>
      /// Instances are made only through the factory methods below, so each one has a valid value
      /// type.
      /// </summary>
      private OcrSettingDescriptor()
      {
      }

      /// <summary>
      /// BeginCategory and EndCategory descriptors bracket the settings that belong to a category.
      /// </summary>
      internal static OcrSettingDescriptor BeginCategory(string name, string friendlyName)
      {
         OcrSettingDescriptor settingDescriptor = new OcrSettingDescriptor();

         settingDescriptor._name = name;
         settingDescriptor._valueType = OcrSettingValueType.CategoryBegin;
         settingDescriptor._friendlyName = friendlyName;

         return settingDescriptor;
      }

      /// <summary>
      /// End markers carry no friendly name, so it stays null.
      /// </summary>
      internal static OcrSettingDescriptor EndCategory(string name)
      {
         OcrSettingDescriptor settingDescriptor = new OcrSettingDescriptor();

         settingDescriptor._name = name;
         settingDescriptor._valueType = OcrSettingValueType.CategoryEnd;

         return settingDescriptor;
      }

      internal static OcrSettingDescriptor FromInteger(string name, string friendlyName, String units, int integerMinimumValue, int integerMaximumValue)
      {
         OcrSettingDescriptor settingDescriptor = new OcrSettingDescriptor();

         settingDescriptor._name = name;
         settingDescriptor._valueType = OcrSettingValueType.Integer;
         settingDescriptor._friendlyName = friendlyName;
         settingDescriptor._units = units;
         settingDescriptor._integerMinimumValue = integerMinimumValue;
         settingDescriptor._integerMaximumValue = integerMaximumValue;

         return settingDescriptor;
      }

      /// <summary>
      /// Member names come as one comma-separated string, and the order of the names fixes the
      /// values GetEnumMemberValues returns.
      /// </summary>
      internal static OcrSettingDescriptor FromEnum(string name, string friendlyName, [MarshalAs(UnmanagedType.U1)] bool enumIsFlags, string enumMemberFriendlyNames)
      {
         OcrSettingDescriptor settingDescriptor = new OcrSettingDescriptor();

         settingDescriptor._name = name;
         settingDescriptor._valueType = OcrSettingValueType.Enum;
         settingDescriptor._friendlyName = friendlyName;
         settingDescriptor._enumIsFlags = enumIsFlags;
         settingDescriptor._enumMemberFriendlyNames = enumMemberFriendlyNames.Split(',');

         return settingDescriptor;
      }

      internal static OcrSettingDescriptor FromDouble(string name, string friendlyName, String units, double doubleMinimumValue, double doubleMaximumValue)
      {
         OcrSettingDescriptor settingDescriptor = new OcrSettingDescriptor();

         settingDescriptor._name = name;
         settingDescriptor._valueType = OcrSettingValueType.Double;
         settingDescriptor._friendlyName = friendlyName;
         settingDescriptor._units = units;
         settingDescriptor._doubleMinimumValue = doubleMinimumValue;
         settingDescriptor._doubleMaximumValue = doubleMaximumValue;

         return settingDescriptor;
      }

      internal static OcrSettingDescriptor FromBoolean(string name, string friendlyName)
      {
         OcrSettingDescriptor settingDescriptor = new OcrSettingDescriptor();

         settingDescriptor._name = name;
         settingDescriptor._valueType = OcrSettingValueType.Boolean;
         settingDescriptor._friendlyName = friendlyName;

         return settingDescriptor;
      }

      internal static OcrSettingDescriptor FromCharacter(string name, string friendlyName)
      {
         OcrSettingDescriptor settingDescriptor = new OcrSettingDescriptor();

         settingDescriptor._name = name;
         settingDescriptor._valueType = OcrSettingValueType.Character;
         settingDescriptor._friendlyName = friendlyName;

         return settingDescriptor;
      }

      internal static OcrSettingDescriptor FromString(string name, string friendlyName, [MarshalAs(UnmanagedType.U1)] bool stringNullAllowed, int stringMaximumLength)
      {
         OcrSettingDescriptor settingDescriptor = new OcrSettingDescriptor();

         settingDescriptor._name = name;
         settingDescriptor._valueType = OcrSettingValueType.String;
         settingDescriptor._friendlyName = friendlyName;
         settingDescriptor._stringNullAllowed = stringNullAllowed;
         settingDescriptor._stringMaximumLength = stringMaximumLength;

         return settingDescriptor;
      }

      internal static OcrSettingDescriptor FromRectangle(string name, string friendlyName)
      {
         OcrSettingDescriptor settingDescriptor = new OcrSettingDescriptor();

         settingDescriptor._name = name;
         settingDescriptor._valueType = OcrSettingValueType.Rectangle;
         settingDescriptor._friendlyName = friendlyName;

         return settingDescriptor;
      }
      #endregion Private, internal methods
   }
}
