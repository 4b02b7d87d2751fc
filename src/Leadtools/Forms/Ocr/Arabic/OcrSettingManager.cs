using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Remoting;
using System.Xml.XPath;
using Leadtools.Forms.Ocr.Arabic.Internal;
using Leadtools.Forms.Internal;

namespace Leadtools.Forms.Ocr.Arabic
{
   /// <summary>
   /// Engine setting manager class
   /// </summary>
   /// <autogeneratetoc>true</autogeneratetoc>
   /// <remarks>
   /// <para>
   /// Use this class to manage LEADTOOLS OCR Engine settings.
   /// </para>
   /// <para>
   /// The OCR engine contains many setting options that will affect the OCR process.
   /// </para>
   /// <para>
   /// These settings are organized in a hierarchical structure with an associated name for
   /// each setting. Use the method <see cref="GetSettingNames"/> to get setting names.
   /// You can query the type of each setting by using <see cref="GetSettingValueType"/>,
   /// you can also query the setting descriptor for a setting by using 
   /// <see cref="GetSettingDescriptor"/> to retrieve the default setting values.
   /// </para>
   /// <para>
   /// Each setting is represented by its value type, which determines the encoded value of 
   /// a setting. For example, setting of type Integer holds an 32 bit signed integer 
   /// while a setting of type Enum can have any enumeration value that the setting accepts.
   /// </para>
   /// <para>
   /// Note that some engine settings expose a member that indicates the unit of a setting which 
   /// could be either a pixel value or a ratio value.
   /// </para>
   /// <para>
   /// You can load and save the OCR engine settings from an XML stream or an XML file. 
   /// An XML schema that describes engine and application settings structure is also available,
   /// see Help section named <b>OCR Settings XML schema</b> for more details.
   /// </para>
   /// </remarks>
   public class OcrSettingManager : MarshalByRefObject, IOcrSettingManager
   {
      #region Class methods

      /// <summary>
      /// Initializes the class
      /// </summary>
      /// <param name="engine">Parent engine object.</param>
      internal OcrSettingManager(OcrEngine engine)
      {
         // The engine is kept so every public call can check through CheckIfOk that it has been
         // started.
         _engine = engine;
      }

      private OcrSettingManager()
      {
      }

      /// <summary>
      /// Initializes the settings manager
      /// </summary>
      internal void Initialize()
      {
         // Every known setting name becomes a key with a null value, so a setting never set has no
         // stored value. Integer, double, boolean and character getters convert that null to 0,
         // 0.0, false or '\0'.
         _currentSettings = new Dictionary<string, object>();

         int length = MySettings.Settings.Length;
         var settingNames = new List<string>();

         // _settingNames keeps the same order as MySettings.Settings, so a name's index in this
         // array is also its descriptor's index. GetSettingIndex and GetEnumValueAsString rely on
         // this.
         for (int i = 0; i < length; ++i)
         {
            string name = MySettings.Settings[i].Name;
            _currentSettings.Add(name, null);
            settingNames.Add(name);
         }

         _settingNames = settingNames.ToArray();

         // This is the only setting given a starting value here. It is stored directly and does
         // not go through CheckSetting.
         _currentSettings["Recognition.Zoning.DisableMultiThreading"] = false;


         // Seeding the defaults above does not count as a user change.
         _settingsModified = false;
         _canUpdateEngine = true;
      }

      /// <summary>
      /// Terminates the settings manager
      /// </summary>
      internal void DeInitialize()
      {
      }

      #endregion

      #region IOcrSettingManager Members

      /// <summary>
      /// Gets the names of all the engine settings
      /// </summary>
      /// <returns>Array of names of all setting in the engine</returns>
      public virtual string[] GetSettingNames()
      {
         CheckIfOk();
         // This returns the internal array itself, not a copy, so a caller that writes into it
         // changes the names this manager uses.
         return _settingNames;
      }

      /// <summary>
      /// Queries if a setting is supported
      /// </summary>
      /// <param name="settingName">Setting name</param>
      /// <returns>true if the setting is supported</returns>
      public virtual bool IsSettingNameSupported(string settingName)
      {
         CheckIfOk();
         // Names are matched exactly and case-sensitively, as dictionary keys.
         return _currentSettings.ContainsKey(settingName);
      }

      /// <summary>
      /// Gets the value type of a setting
      /// </summary>
      /// <param name="settingName">Setting name</param>
      /// <returns>Setting value type</returns>
      public virtual OcrSettingValueType GetSettingValueType(string settingName)
      {
         CheckIfOk();

         // This throws ArgumentNullException for null and ArgumentException for an unknown name.
         int index = GetSettingIndex(settingName);

         return MySettings.Settings[index].ValueType;
      }

      /// <summary>
      /// Gets the setting descriptor
      /// </summary>
      /// <param name="settingName">Setting name</param>
      /// <returns>Setting descriptor</returns>
      public virtual IOcrSettingDescriptor GetSettingDescriptor(string settingName)
      {
         CheckIfOk();

         int index = GetSettingIndex(settingName);

         return MySettings.Settings[index];
      }

      /// <summary>
      /// Gets a setting value as an integer
      /// </summary>
      /// <param name="settingName">Setting name</param>
      /// <returns>Setting integer value</returns>
      /// <exception cref="T:System.ArgumentException">If settingName is null</exception>
      /// <exception cref="T:System.ArgumentException">If settingName has no current value</exception>
      /// <exception cref="T:System.ArgumentException">If settingName is of a different value type</exception>      
      public virtual int GetIntegerValue(string settingName)
      {
         CheckIfOk();

         // The type check runs before the read, so asking for the wrong type throws even when a
         // value is stored.
         CheckSetting(settingName, OcrSettingValueType.Integer);

         return Convert.ToInt32(_currentSettings[settingName]);
      }

      /// <summary>
      /// Sets a new integer value for a setting
      /// </summary>
      /// <param name="settingName">Setting name</param>
      /// <param name="value">Value to set</param>
      /// <exception cref="T:System.ArgumentException">If settingName is null</exception>
      /// <exception cref="T:System.ArgumentException">If settingName is of a different value type</exception>
      /// <exception cref="T:System.ArgumentOutOfRangeException">If value is out of range</exception>
      public virtual void SetIntegerValue(string settingName, int value)
      {
         CheckIfOk();

         // The converted and range-checked value is stored, not the raw argument. If the check
         // fails, the old value stays in place and the modified flag does not change.
         _currentSettings[settingName] = CheckSetting(settingName,
            OcrSettingValueType.Integer, value);

         _settingsModified = true;
      }

      /// <summary>
      /// Gets a setting value as an enumeration value
      /// </summary>
      /// <param name="settingName">Setting name</param>
      /// <returns>Setting enumeration value</returns>
      /// <exception cref="T:System.ArgumentException">If settingName is null</exception>
      /// <exception cref="T:System.ArgumentException">If settingName has no current value</exception>
      /// <exception cref="T:System.ArgumentException">If settingName is of a different value type</exception>
      public virtual int GetEnumValue(string settingName)
      {
         CheckIfOk();

         CheckSetting(settingName, OcrSettingValueType.Enum);

         return Convert.ToInt32(_currentSettings[settingName]);
      }

      /// <summary>
      /// Sets a new enumeration value for a setting given its string name
      /// </summary>
      /// <param name="settingName">Setting name</param>
      /// <param name="value">Value to set</param>
      /// <exception cref="T:System.ArgumentException">If settingName is null</exception>
      /// <exception cref="T:System.ArgumentException">If settingName is of a different value type</exception>
      /// <exception cref="T:System.ArgumentException">If value is not a valid member of the current enumeration setting</exception>
      /// <exception cref="T:System.ArgumentException">If value specifies multiple members for a non flagged enumeration setting</exception>
      /// <exception cref="T:System.ArgumentNullException">If value is null</exception>
      /// <exception cref="T:System.ArgumentOutOfRangeException">If value is out of range</exception>
      public virtual void SetEnumValue(string settingName, string value)
      {
         CheckIfOk();

         // The string is parsed into a number before it is stored, so enum settings always hold an
         // int no matter which overload set them.
         _currentSettings[settingName] = CheckSetting(settingName,
            OcrSettingValueType.Enum, value);

         _settingsModified = true;
      }

      /// <summary>
      /// Sets a new enumeration value for a setting given its numeral value
      /// </summary>
      /// <param name="settingName">Setting name</param>
      /// <param name="value">Value to set</param>
      /// <exception cref="T:System.ArgumentException">If settingName is null</exception>
      /// <exception cref="T:System.ArgumentException">If settingName is of a different value type</exception>
      /// <exception cref="T:System.ArgumentException">If value is not a valid member of the current enumeration setting</exception>
      /// <exception cref="T:System.ArgumentException">If value specifies multiple members for a non flagged enumeration setting</exception>
      /// <exception cref="T:System.ArgumentOutOfRangeException">If value is out of range</exception>
      public virtual void SetEnumValue(string settingName, int value)
      {
         CheckIfOk();

         // Validation happens first and the value is stored only if it passes, so a rejected value
         // leaves the setting unchanged.
         CheckSetting(settingName, OcrSettingValueType.Enum, value);
         _currentSettings[settingName] = value;

         _settingsModified = true;
      }

      /// <summary>
      /// Gets a setting value as a string
      /// </summary>
      /// <param name="settingName">Setting name</param>
      /// <returns>Setting string value</returns>
      /// <exception cref="T:System.ArgumentException">If settingName is null</exception>
      /// <exception cref="T:System.ArgumentException">If settingName has no current value</exception>
      /// <exception cref="T:System.ArgumentException">If settingName is of a different value type</exception>
      public virtual string GetEnumValueAsString(string settingName)
      {
         // This turns the stored number back into member names, using the same member-to-bit
         // mapping that CheckSetting applies when parsing.
         CheckIfOk();

         string value;
         int enumValue = GetEnumValue(settingName);
         // The index is valid here because GetEnumValue above has already rejected null and
         // unknown names.
         int index = Array.IndexOf(_settingNames, settingName);

         OcrSettingDescriptor descriptor = MySettings.Settings[index];

         string[] members = descriptor.GetEnumMemberFriendlyNames();

         // For flags, member 0 names the empty set and member i (i >= 1) stands for bit 1 << (i -
         // 1). For example, with members [None, A, B, C], the value 5 gives "A, C" and the value 0
         // gives "None".
         if (descriptor.EnumIsFlags)
         {
            var builder = new System.Text.StringBuilder();
            int count = members.Length;
            
            // The loop starts at 1 because member 0 carries no bit.
            for (int i = 1; i < count; ++i)
            {
               int bit = 0;

               if (i != 0)
               {
                  bit = 1 << (i - 1);
               }

               if ((bit & enumValue) == bit)
               {
                  builder.Append(members[i] + ", ");
               }
            }

            if (builder.Length > 0)
            {
               // This drops the trailing ", " left after the last name.
               builder.Remove(builder.Length - 2, 2);
            }
            else
            {
               // No bits were set, so the empty-set member 0 is used.
               builder.Append(members[0]);
            }

            value = builder.ToString();
         }
         else
         {
            // For a non-flags enum, the stored value is the member index itself. CheckSetting has
            // already limited it to 0 through members.Length - 1.
            value = members[enumValue];
         }

         return value;
      }

      /// <summary>
      /// Gets a setting value as a double
      /// </summary>
      /// <param name="settingName">Setting name</param>
      /// <returns>Setting double value</returns>
      /// <exception cref="T:System.ArgumentException">If settingName is null</exception>
      /// <exception cref="T:System.ArgumentException">If settingName has no current value</exception>
      /// <exception cref="T:System.ArgumentException">If settingName is of a different value type</exception>
      public virtual double GetDoubleValue(string settingName)
      {
         CheckIfOk();

         CheckSetting(settingName, OcrSettingValueType.Double);

         return Convert.ToDouble(_currentSettings[settingName]);
      }

      /// <summary>
      /// Sets a new double value for a setting
      /// </summary>
      /// <param name="settingName">Setting name</param>
      /// <param name="value">Value to set</param>
      /// <exception cref="T:System.ArgumentException">If settingName is null</exception>
      /// <exception cref="T:System.ArgumentException">If settingName is of a different value type</exception>
      /// <exception cref="T:System.ArgumentOutOfRangeException">If value is out of range</exception>
      public virtual void SetDoubleValue(string settingName, double value)
      {
         CheckIfOk();

         // The value is range-checked against the descriptor's double minimum and maximum before
         // it is stored.
         CheckSetting(settingName, OcrSettingValueType.Double, value);
         _currentSettings[settingName] = value;

         _settingsModified = true;
      }

      /// <summary>
      /// Gets a setting value as a boolean
      /// </summary>
      /// <param name="settingName">Setting name</param>
      /// <returns>Setting boolean value</returns>
      /// <exception cref="T:System.ArgumentException">If settingName is null</exception>
      /// <exception cref="T:System.ArgumentException">If settingName has no current value</exception>
      /// <exception cref="T:System.ArgumentException">If settingName is of a different value type</exception>
      public virtual bool GetBooleanValue(string settingName)
      {
         CheckIfOk();

         CheckSetting(settingName, OcrSettingValueType.Boolean);

         return Convert.ToBoolean(_currentSettings[settingName]);
      }

      /// <summary>
      /// Sets a new boolean value for a setting
      /// </summary>
      /// <param name="settingName">Setting name</param>
      /// <param name="value">Value to set</param>
      /// <exception cref="T:System.ArgumentException">If settingName is null</exception>
      /// <exception cref="T:System.ArgumentException">If settingName is of a different value type</exception>
      public virtual void SetBooleanValue(string settingName, bool value)
      {
         CheckIfOk();

         CheckSetting(settingName, OcrSettingValueType.Boolean, value);
         _currentSettings[settingName] = value;

         _settingsModified = true;
      }

      /// <summary>
      /// Gets a setting value as a char value
      /// </summary>
      /// <param name="settingName">Setting name</param>
      /// <returns>Setting character value</returns>
      /// <exception cref="T:System.ArgumentException">If settingName is null</exception>
      /// <exception cref="T:System.ArgumentException">If settingName has no current value</exception>
      /// <exception cref="T:System.ArgumentException">If settingName is of a different value type</exception>
      public virtual char GetCharacterValue(string settingName)
      {
         CheckIfOk();

         CheckSetting(settingName, OcrSettingValueType.Character);

         return Convert.ToChar(_currentSettings[settingName]);
      }

      /// <summary>
      /// Sets a new character value for a setting
      /// </summary>
      /// <param name="settingName">Setting name</param>
      /// <param name="value">Value to set</param>
      /// <exception cref="T:System.ArgumentException">If settingName is null</exception>
      /// <exception cref="T:System.ArgumentException">If settingName is of a different value type</exception>
      public virtual void SetCharacterValue(string settingName, char value)
      {
         CheckIfOk();

         CheckSetting(settingName, OcrSettingValueType.Character, value);
         _currentSettings[settingName] = value;

         _settingsModified = true;
      }

      /// <summary>
      /// Gets the string value for a setting
      /// </summary>
      /// <param name="settingName">Setting name</param>
      /// <returns>string value</returns>
      /// <exception cref="T:System.ArgumentException">If settingName is null</exception>
      /// <exception cref="T:System.ArgumentException">If settingName is of a different value type</exception>
      public virtual string GetStringValue(string settingName)
      {
         CheckIfOk();

         // This returns null for a string setting that was never set, or that was set to "" while
         // null is allowed.
         CheckSetting(settingName, OcrSettingValueType.String);

         return _currentSettings[settingName] as string;
      }

      /// <summary>
      /// Sets the string value for a setting
      /// </summary>
      /// <param name="settingName">Setting name</param>
      /// <param name="value">string for specify the new setting</param>
      /// <exception cref="T:System.ArgumentException">If settingName is null</exception>
      /// <exception cref="T:System.ArgumentException">If settingName is of a different value type</exception>
      /// <exception cref="T:System.ArgumentException">If value exceeds the allowed string length</exception>
      /// <exception cref="T:System.ArgumentException">If value is null and null is not allowed for the current string setting</exception>
      public virtual void SetStringValue(string settingName, string value)
      {
         CheckIfOk();

         CheckSetting(settingName, OcrSettingValueType.String, value);
         _currentSettings[settingName] = value;

         _settingsModified = true;
      }

      /// <summary>
      /// Gets a setting value as a rectangle
      /// </summary>
      /// <param name="settingName">Setting name</param>
      /// <returns>Setting rectangle value</returns>
      /// <exception cref="T:System.ArgumentException">If settingName is null</exception>
      /// <exception cref="T:System.ArgumentException">If settingName has no current value</exception>
      /// <exception cref="T:System.ArgumentException">If settingName is of a different value type</exception>
      public virtual LogicalRectangle GetRectangleValue(string settingName)
      {
         CheckIfOk();

         CheckSetting(settingName, OcrSettingValueType.Rectangle);

         if (_currentSettings[settingName] == null)
            throw new ArgumentException(string.Format("Setting {0} has no current value", settingName), "settingName");

         return (LogicalRectangle)_currentSettings[settingName];
      }

      /// <summary>
      /// Sets a new rectangle value for a setting
      /// </summary>
      /// <param name="settingName">Setting name</param>
      /// <param name="value">Value to set</param>
      /// <exception cref="T:System.ArgumentException">If settingName is null</exception>
      /// <exception cref="T:System.ArgumentException">If settingName is of a different value type</exception>
      /// <exception cref="T:System.ArgumentException">If value has invalid unit type for the current rectangle setting</exception>
      public virtual void SetRectangleValue(string settingName, LogicalRectangle value)
      {
         CheckIfOk();

         CheckSetting(settingName, OcrSettingValueType.Rectangle, value);
         _currentSettings[settingName] = value;

         _settingsModified = true;
      }

      /// <summary>
      /// Sets the encoded value for a setting
      /// </summary>
      /// <param name="settingName">Setting name</param>
      /// <param name="value">Encoded setting value to set</param>
      /// <remarks>
      /// Use this method to set only encoded values retrieved from the <see cref="P:Leadtools.Forms.Ocr.IOcrSettingManager"/> property of the OCR engine.
      /// </remarks>
      public virtual void SetValue(string settingName, string value)
      {
         CheckIfOk();

         // The expected type comes from the setting's own descriptor, so the encoded string is
         // converted to whatever type the setting has.
         _currentSettings[settingName] = CheckSetting(settingName, value);

         _settingsModified = true;
      }

      /// <summary>
      /// Gets the encoded value for a setting
      /// </summary>
      /// <param name="settingName">Setting name</param>
      /// <returns>Setting string encoded value</returns>
      /// <exception cref="T:System.ArgumentException">If settingName is null</exception>
      /// <exception cref="T:System.ArgumentException">If settingName has no current value</exception>
      /// <remarks>
      /// Use this method to get setting values exactly as they are represented in the XML settings file.
      /// </remarks>
      public virtual string GetValue(string settingName)
      {
         // This produces the text form used in the XML settings. Enum settings use member names,
         // rectangles the StringHelper form and all other settings ToString of the stored value.
         CheckIfOk();

         int index = GetSettingIndex(settingName);
         switch (MySettings.Settings[index].ValueType)
         {
            case OcrSettingValueType.BeginCategory:
            case OcrSettingValueType.EndCategory:
               throw new ArgumentException(string.Format("Setting {0} is a category and has no values",
                  settingName), "settingName");

            case OcrSettingValueType.Integer:
            case OcrSettingValueType.Double:
            case OcrSettingValueType.Boolean:
            case OcrSettingValueType.Character:
            case OcrSettingValueType.String:
               // A setting with no stored value is reported as null, not as an empty string.
               return _currentSettings[settingName] != null ? _currentSettings[settingName].ToString() : null;

            case OcrSettingValueType.Rectangle:
               return _currentSettings[settingName] != null ? StringHelper.FromLogicalRectangle((LogicalRectangle)_currentSettings[settingName]) : null;

            case OcrSettingValueType.Enum:
               return GetEnumValueAsString(settingName);

            default:
               throw new ArgumentException("Invalid setting type");
         }
      }

      /// <summary>
      /// Loads settings from an input stream
      /// </summary>
      /// <param name="stream">Input stream to load from</param>
      /// <returns>void</returns>
      /// <exception cref="T:System.ArgumentNullException">If stream is null</exception>      
      /// <exception cref="T:System.IO.FileNotFoundException">If the specified stream can not be opened</exception>
      /// <exception cref="T:System.IO.IOException">If the specified file has invalid XML schema</exception>
      public virtual void Load(Stream stream)
      {
         // Engine updates are turned off while the serializer pushes values in. The finally block
         // turns them back on even when loading throws.
         _canUpdateEngine = false;
         try
         {
            if (stream == null)
               throw new ArgumentNullException("stream");

            CheckIfOk();

            // The serializer receives either a file name or a stream, and the other argument is
            // null.
            SettingSerializer.Load(_engine, null, stream);
         }
         finally
         {
            _canUpdateEngine = true;
         }
      }

      /// <summary>
      /// Loads settings from an input file
      /// </summary>
      /// <param name="fileName">Input file name to open</param>
      /// <returns>void</returns>
      /// <exception cref="T:System.ArgumentNullException">If fileName is null</exception>
      /// <exception cref="T:System.IO.FileNotFoundException">If the specified file can not be opened</exception>
      /// <exception cref="T:System.IO.IOException">If the specified file has invalid XML schema</exception>
      public virtual void Load(string fileName)
      {
         // This has the same guard as the stream overload. The flag comes back on even when the
         // file is missing or the XML is invalid.
         _canUpdateEngine = false;
         try
         {
            if (fileName == null)
               throw new ArgumentNullException("fileName");

            CheckIfOk();

            SettingSerializer.Load(_engine, fileName, null);
         }
         finally
         {
            _canUpdateEngine = true;
         }
      }

      /// <summary>
      /// Saves settings to an output stream
      /// </summary>
      /// <param name="stream">Output stream to save to</param>
      /// <exception cref="T:System.ArgumentNullException">If stream is null</exception>
      public virtual void Save(Stream stream)
      {
         // Engine updates are also turned off while saving, and the finally block restores them
         // after a failure.
         _canUpdateEngine = false;
         try
         {
            if (stream == null)
               throw new ArgumentNullException("stream");

            CheckIfOk();

            SettingSerializer.Save(_engine, null, stream);
         }
         finally
         {
            _canUpdateEngine = true;
         }
      }

      /// <summary>
      /// Saves settings to an output file
      /// </summary>
      /// <param name="fileName">Output file name to save to</param>
      /// <exception cref="T:System.ArgumentNullException">If fileName is null</exception>
      /// <exception cref="T:System.IO.IOException">If the specified file can not be opened</exception>
      public virtual void Save(string fileName)
      {
         // This has the same guard as the stream overload of Save.
         _canUpdateEngine = false;
         try
         {
            if (fileName == null)
               throw new ArgumentNullException("fileName");

            CheckIfOk();

            SettingSerializer.Save(_engine, fileName, null);
         }
         finally
         {
            _canUpdateEngine = true;
         }
      }
      #endregion

      #region Private helpers

      private void CheckIfOk()
      {
         // Unlike the other managers, which pass true, this manager passes false to CheckStarted.
         _engine.CheckStarted(false);
      }

      /// <summary>
      /// Pushes the settings to the native engine when they were modified, except while settings
      /// are being loaded or saved.
      /// </summary>
      internal unsafe void UpdateEngine()
      {
         if (!_settingsModified || !_canUpdateEngine)
            return;

         TH_RECOGCONFIG_T config;
         global::Module1.FillRecogConfig(&config, 0, (uint)sizeof(TH_RECOGCONFIG_T));
         config.DisableMultiThreading = GetBooleanValue("Recognition.Zoning.DisableMultiThreading") ? 1 : 0;
         ExceptionHelper.Check(ThNativeMethods.SetRecogConfig(_engine.THHelper, _engine.OcrHandle, &config));
         _settingsModified = false;
      }

      private int GetSettingIndex(string settingName)
      {
         if (settingName == null)
            throw new ArgumentNullException("settingName");

         // The dictionary check comes first, so the IndexOf below always finds the name and never
         // returns -1.
         if (!_currentSettings.ContainsKey(settingName))
            throw new ArgumentException("Invalid setting name: " + settingName, "settingName");

         return Array.IndexOf(_settingNames, settingName);
      }

      private object CheckSetting(string settingName, object value)
      {
         object returnValue;
         int index = GetSettingIndex(settingName);
         // This overload takes the expected type from the descriptor, so the type check in the
         // next overload always passes.
         OcrSettingDescriptor descriptor = MySettings.Settings[index];
         returnValue = CheckSetting(settingName, descriptor.ValueType, value);
         return returnValue;
      }

      private object CheckSetting(string settingName, OcrSettingValueType valueType, object value)
      {
         object returnValue;
         // This checks the name and the type, and throws if the requested type differs from the
         // setting's declared type.
         int index = CheckSetting(settingName, valueType);
         OcrSettingDescriptor descriptor = MySettings.Settings[index];
         switch (descriptor.ValueType)
         {
            case OcrSettingValueType.BeginCategory:
            case OcrSettingValueType.EndCategory:
               throw new ArgumentException(string.Format("Setting {0} is a category and has no values",
                  settingName));

            case OcrSettingValueType.Integer:
               {
                  // Convert.ToInt32 accepts boxed numbers and numeric strings. Both bounds are
                  // inclusive.
                  int val = Convert.ToInt32(value);
                  if (val < descriptor.IntegerMinimumValue)
                     throw new ArgumentOutOfRangeException("value", val, "Must be a value greater than or equal to "
                        + descriptor.IntegerMinimumValue.ToString());

                  if (val > descriptor.IntegerMaximumValue)
                     throw new ArgumentOutOfRangeException("value", val, "Must be a value less than or equal to "
                        + descriptor.IntegerMaximumValue.ToString());

                  returnValue = val;
               }
               break;

            case OcrSettingValueType.Enum:
               // Any value that is not a string, including null, is treated as a number.
               // Convert.ToInt32 turns null into 0.
               if (value as string == null)
               {
                  int val = Convert.ToInt32(value);
                  if (val < 0)
                     throw new ArgumentOutOfRangeException("value", val, "Must be a value greater than or equal to 0");

                  // max is the highest member index. For flags it becomes a mask of all member
                  // bits. For example, four names give (1 << 3) - 1 = 7.
                  int max = descriptor.GetEnumMemberFriendlyNames().Length - 1;
                  if (descriptor.EnumIsFlags)
                  {
                     max = (1 << max) - 1;
                     if (val > max)
                        throw new ArgumentOutOfRangeException("value", val, "Must be a value greater than or equal to 0 and less than or equal to 0x"
                           + max.ToString("X"));
                  }
                  else
                  {
                     if (val > max)
                        throw new ArgumentOutOfRangeException("value", val, "Must be a value greater than or equal to 0 and less than or equal to "
                           + max.ToString());
                  }

                  returnValue = val;
               }
               else
               {
                  string strval = value as string;
                  if (strval == null)
                     throw new ArgumentNullException("value");

                  int number = 0;
                  int found = 0;
                  // The names are separated by commas and trimmed of surrounding spaces, so "A, C"
                  // and "A,C" are parsed the same way.
                  string[] push = strval.Split(new char[] { ',' });
                  string[] members = descriptor.GetEnumMemberFriendlyNames();
                  for (int i = 0; i < members.Length; ++i)
                  {
                     for (int j = 0; j < push.Length; ++j)
                     {
                        // Matching is exact and case-sensitive. A name repeated in the input is
                        // counted once for each repeat.
                        if (members[i] == push[j].Trim())
                        {
                           // Member 0 counts as found but adds no bit. For a flags enum, "None"
                           // gives 0 and "None, A" gives the bit for A.
                           if (i != 0)
                           {
                              if (descriptor.EnumIsFlags)
                                 number |= (1 << (i - 1));
                              else
                                 number = i;
                           }
                           ++found;
                        }

                     }
                  }

                  // For a flags enum, a string that matches no member is accepted as 0. For a
                  // non-flags enum, it is rejected.
                  if (found == 0)
                  {
                     if (!descriptor.EnumIsFlags)
                        throw new ArgumentException("Not a valid member of the enumeration setting " + settingName, "value");
                  }

                  else if (found > 1 && !descriptor.EnumIsFlags)
                     throw new ArgumentException("Cannot specify multipe members of non flagged enumeration setting " + settingName, "value");

                  returnValue = number;
               }
               break;

            case OcrSettingValueType.Double:
               {
                  // Both bounds are inclusive.
                  double val = Convert.ToDouble(value);
                  if (val < descriptor.DoubleMinimumValue)
                     throw new ArgumentOutOfRangeException("value", val, "Must be a value greater than or equal to "
                        + descriptor.DoubleMinimumValue.ToString());

                  if (val > descriptor.DoubleMaximumValue)
                     throw new ArgumentOutOfRangeException("value", val, "Must be a value less than or equal to "
                        + descriptor.DoubleMaximumValue.ToString());

                  returnValue = val;
               }
               break;

            case OcrSettingValueType.Boolean:
               returnValue = Convert.ToBoolean(value);
               break;

            case OcrSettingValueType.Character:
               returnValue = Convert.ToChar(value);
               break;

            case OcrSettingValueType.String:
               {
                  // Null is rejected unless the descriptor allows it.
                  if (!descriptor.StringNullAllowed && value == null)
                     throw new ArgumentException("A null string is not allowed", "value");

                  string strval = value as string;

                  // A maximum length of -1 means there is no length limit.
                  if (strval != null && descriptor.StringMaximumLength != -1 && strval.Length > descriptor.StringMaximumLength)
                     throw new ArgumentException("Must have a length less than or equal to " + descriptor.StringMaximumLength.ToString(), "value");

                  // When null is allowed, an empty string is stored as null, so "" and null read
                  // back the same way.
                  if (strval != null && strval.Length == 0 && descriptor.StringNullAllowed)
                     returnValue = null;
                  else
                     returnValue = value;
               }
               break;

            case OcrSettingValueType.Rectangle:
               {
                  // A rectangle in Pixel units is rejected, so stored rectangles always use some
                  // other unit. An encoded value from GetValue is decoded first.
                  LogicalRectangle rect = value is string ? StringHelper.ToLogicalRectangle((string)value) : (LogicalRectangle)value;
                  if (rect.Unit == LogicalUnit.Pixel)
                     throw new ArgumentException("Pixel unit is not allowed, set the unit member of the LogicalRectangle object to other units", "value");

                  returnValue = rect;
               }
               break;
            default:

               // A value type that no case handles is stored as null.
               returnValue = null;
               break;
         }
         return returnValue;
      }

      private int CheckSetting(string settingName, OcrSettingValueType valueType)
      {
         int index = GetSettingIndex(settingName);
         OcrSettingValueType expectedType = MySettings.Settings[index].ValueType;
         // The error message reports the requested type as "current" and the descriptor's declared
         // type as the one it should be.
         if (valueType != expectedType)
            throw new ArgumentException(string.Format("Mismatch setting value type for setting {0}, current type is {1}, it should be {2}", settingName, valueType, expectedType), "settingName");

         return index;
      }

      #endregion

      #region Private fields

      private OcrEngine _engine;
      private Dictionary<string, object> _currentSettings;
      private string[] _settingNames;
      /// <summary>
      /// This flag is false while a Load or Save is running and true again afterwards.
      /// </summary>
      private bool _canUpdateEngine;
      /// <summary>
      /// This flag becomes true after any successful set and is cleared by Initialize.
      /// </summary>
      private bool _settingsModified;


      #endregion
   }
}
