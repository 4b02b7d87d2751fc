// Stand-in for the host's forms types (Leadtools.Forms): logical units, rectangles, points and
// lengths, and the XML and string helpers (Leadtools.Forms.Internal) that the engine's settings and
// zone files are written and read with. What the helpers write, they read back unchanged.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;

namespace Leadtools.Forms
{
   public enum LogicalUnit { Pixel = 0, Inch, Millimeter, Point, Twip }

   internal static class Units
   {
      /// <summary>How many of the unit make an inch; pixels use the resolution.</summary>
      public static double PerInch(LogicalUnit unit, double dpi)
      {
         switch (unit)
         {
            case LogicalUnit.Pixel: return dpi;
            case LogicalUnit.Millimeter: return 25.4;
            case LogicalUnit.Point: return 72;
            case LogicalUnit.Twip: return 1440;
            default: return 1;
         }
      }
   }

   public struct LogicalLength
   {
      public LogicalLength(double value, LogicalUnit unit) { Value = value; Unit = unit; }
      public double Value { get; set; }
      public LogicalUnit Unit { get; set; }
      public static LogicalLength Empty => new LogicalLength();
   }

   public struct LogicalPoint
   {
      public LogicalPoint(double x, double y, LogicalUnit unit) { X = x; Y = y; Unit = unit; }
      public double X { get; set; }
      public double Y { get; set; }
      public LogicalUnit Unit { get; set; }

      public LeadPoint ToPoint(double dpiX, double dpiY) =>
         new LeadPoint((int)Math.Round(X * dpiX / Units.PerInch(Unit, dpiX)), (int)Math.Round(Y * dpiY / Units.PerInch(Unit, dpiY)));
   }

   public struct LogicalRectangle
   {
      public LogicalRectangle(double x, double y, double width, double height, LogicalUnit unit)
      {
         X = x; Y = y; Width = width; Height = height; Unit = unit;
      }

      public double X { get; set; }
      public double Y { get; set; }
      public double Width { get; set; }
      public double Height { get; set; }
      public LogicalUnit Unit { get; set; }
      public double Left => X;
      public double Top => Y;
      public double Right => X + Width;
      public double Bottom => Y + Height;
      public static LogicalRectangle Empty => new LogicalRectangle();
      public bool IsEmpty => X == 0 && Y == 0 && Width == 0 && Height == 0;

      public static LogicalRectangle FromLTRB(double left, double top, double right, double bottom, LogicalUnit unit) =>
         new LogicalRectangle(left, top, right - left, bottom - top, unit);

      /// <summary>The rectangle in pixels at the given resolution.</summary>
      public LeadRect ToRectangle(double dpiX, double dpiY)
      {
         double fx = dpiX / Units.PerInch(Unit, dpiX), fy = dpiY / Units.PerInch(Unit, dpiY);
         int left = (int)Math.Round(X * fx), top = (int)Math.Round(Y * fy);
         return LeadRect.FromLTRB(left, top, (int)Math.Round(Right * fx), (int)Math.Round(Bottom * fy));
      }

      /// <summary>Converts in place from the current unit (at the source resolution) to another unit (at the destination resolution).</summary>
      public void Convert(double sourceDpiX, double sourceDpiY, LogicalUnit unit, double destinationDpiX, double destinationDpiY)
      {
         double fx = Units.PerInch(unit, destinationDpiX) / Units.PerInch(Unit, sourceDpiX);
         double fy = Units.PerInch(unit, destinationDpiY) / Units.PerInch(Unit, sourceDpiY);
         X *= fx; Width *= fx; Y *= fy; Height *= fy;
         Unit = unit;
      }
   }
}

namespace Leadtools.Forms.Internal
{
   public static class XmlHelper
   {
      private const string NameAttribute = "name";
      private const string NullAttribute = "null";

      public static XmlAttribute CreateAttribute(XmlDocument document, string name, string value)
      {
         XmlAttribute attribute = document.CreateAttribute(name);
         attribute.Value = value;
         return attribute;
      }

      /// <summary>&lt;elementName name="name"&gt;value&lt;/elementName&gt;; a null value is marked as such.</summary>
      public static XmlElement CreateValueElement(XmlDocument document, string elementName, string name, string value)
      {
         XmlElement element = document.CreateElement(elementName);
         element.Attributes.Append(CreateAttribute(document, NameAttribute, name));
         if (value == null)
            element.Attributes.Append(CreateAttribute(document, NullAttribute, "true"));
         else
            element.InnerText = value;
         return element;
      }

      /// <summary>The name and value of each valueName element under navigator/valuesName; none for a null navigator.</summary>
      public static IEnumerable<KeyValuePair<string, string>> ReadValues(XPathNavigator navigator, string valuesName, string valueName)
      {
         List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
         if (navigator == null)
            return values;
         XPathNodeIterator iterator = navigator.Select(valuesName + "/" + valueName);
         while (iterator.MoveNext())
         {
            XPathNavigator value = iterator.Current;
            bool isNull = value.GetAttribute(NullAttribute, string.Empty) == "true";
            values.Add(new KeyValuePair<string, string>(value.GetAttribute(NameAttribute, string.Empty), isNull ? null : value.Value));
         }
         return values;
      }
   }

   public static class StringHelper
   {
      private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

      public static string FromString(string value) => value;
      public static string ToString(string value) => value;
      public static string FromInt32(int value) => value.ToString(Invariant);
      public static int ToInt32(string value) => int.Parse(value, Invariant);
      public static string FromBoolean(bool value) => value ? "true" : "false";
      public static bool ToBoolean(string value) => bool.Parse(value);
      public static string FromCharacter(char value) => ((int)value).ToString(Invariant);
      public static char ToCharacter(string value) => (char)int.Parse(value, Invariant);
      public static string FromEnum(Enum value) => value.ToString();
      public static T ToEnum<T>(string value) where T : struct => (T)Enum.Parse(typeof(T), value);

      public static string FromLogicalRectangle(LogicalRectangle value) =>
         string.Join(",", value.X.ToString("R", Invariant), value.Y.ToString("R", Invariant), value.Width.ToString("R", Invariant), value.Height.ToString("R", Invariant), value.Unit.ToString());

      public static LogicalRectangle ToLogicalRectangle(string value)
      {
         string[] parts = value.Split(',');
         return new LogicalRectangle(double.Parse(parts[0], Invariant), double.Parse(parts[1], Invariant), double.Parse(parts[2], Invariant),
            double.Parse(parts[3], Invariant), (LogicalUnit)Enum.Parse(typeof(LogicalUnit), parts[4]));
      }
   }
}
