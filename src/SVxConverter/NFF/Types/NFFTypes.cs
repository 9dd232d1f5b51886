/*
 * Defines a surface vertex that writes itself to and reads itself from a binary stream, and a text
 * writer that dumps surface data as indented, human-readable lines. The writer keeps an indent
 * prefix that Indent and Unindent change in steps of three spaces. Its helpers format colours,
 * coordinates, elevations, slopes and enum values, with coordinates taken relative to a given
 * origin.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using TTMLib;
using System.Runtime.CompilerServices;

namespace SVxConverter.NFF.Types
{
  public struct TNFFSurfaceVertex
  {
    public double X, Y;  // In mm
    public int Z;     // In mm * 1000

    public void SaveToStream(Stream stream)
    {
      StreamHelper.WriteDoubleToStream(stream, X);
      StreamHelper.WriteDoubleToStream(stream, Y);
      StreamHelper.WriteIntegerToStream(stream , Z);
    }

    /// <summary>
    /// Reads fields in the order SaveToStream writes them, X, Y then Z; changing the order on
    /// either side misreads the data, and Value throws if a double read yields null.
    /// </summary>
    public void LoadFromStream(Stream stream)
    {
      X = StreamHelper.ReadDoubleFromStream(stream).Value;

      Y = StreamHelper.ReadDoubleFromStream(stream).Value;

      Z = StreamHelper.ReadIntegerFromStream(stream);
    }
  }

  public class TTextDumpStream : StreamWriter
  {
    public StringBuilder _indentText = new StringBuilder();
    private bool _ignoreIndent;

    protected TTextDumpStream(Stream stream) : base(stream)
    {
    }

    public static TTextDumpStream Create(Stream stream)
    {
      return new TTextDumpStream(stream);
    }

    public void Indent()
    {
      _indentText.Append("   ");
    }

    public void Unindent()
    {
      // Fewer than three characters means there is no whole indent step left to remove, so extra
      // calls are ignored.
      if (_indentText.Length < 3) return;
      _indentText.Remove(_indentText.Length - 3, 3);
    }

    public override void Write(String value)
    {
      if (_indentText.Length > 0)
      {
        base.Write(_indentText);
      }
      base.Write(value);
    }

    internal void WriteExtents(double MinX, double MinY, double MaxX, double MaxY, double OriginX, double OriginY)
    {
      WriteCoord(MinX, MinY, OriginX, OriginY, "MinCoord=");
      WriteCoord(MaxX, MaxY, OriginX, OriginY, "MaxCoord=");
    }

    public override void WriteLine(String DumpText)
    {
      // Plain WriteLine calls skip the indent prefix; pass false to the two-argument overload to
      // get it.
      WriteLine(DumpText, true);
    }

    public void WriteLine(String DumpText, bool IgnoreIndent)
    {
      _ignoreIndent = IgnoreIndent;
      base.WriteLine(_ignoreIndent ? DumpText : _indentText + DumpText);
      _ignoreIndent = true;
    }

    public void WriteColour(int Colour)
    {
      // Prints lower-case hex padded to four digits, so 255 becomes 0x00ff.
      WriteLine(String.Format("Colour = 0x{0:x4}", Colour));
    }

    public void WriteRect(double? MinX, double? MinY, double? MaxX, double? MaxY, double OriginX, double OriginY)
    {
      WriteCoord(MinX, MinY, OriginX, OriginY, "MinCoord=");
      WriteCoord(MaxX, MaxY, OriginX, OriginY, "MaxCoord=");
    }

    public void WriteCoord(double? X, double? Y, double OriginX, double OriginY)
    {
      WriteCoord(X, Y, OriginX, OriginY, String.Empty, true);
    }

    public void WriteCoord(double? X, double? Y, double OriginX, double OriginY, string Prefix)
    {
      WriteCoord(X, Y, OriginX, OriginY, Prefix, true);
    }

    public void WriteCoord(double? X, double? Y, double OriginX, double OriginY, string Prefix, bool IgnoreIndent)
    {
      int XValue = 0;
      int YValue = 0;

      // Subtract the origin
      if (X != null) X = X - OriginX;
      if (Y != null) Y = Y - OriginY;

      // Convert to micrometers
      XValue = NFFGlobals.ToMicrometers(X);
      YValue = NFFGlobals.ToMicrometers(Y);

      // The integer is divided by 1000.0 and printed with three decimals in the invariant culture,
      // so 5250 prints as 5.250; a null X or Y stays null past the origin step.
      WriteLine(String.Format(CultureInfo.InvariantCulture, "{0}({1:0.000},{2:0.000})", Prefix, XValue / 1000.0, YValue / 1000.0), IgnoreIndent);
    }

    public void WriteElevation(double? Value)
    {
      WriteLine(String.Format("Elevation = {0}", NFFGlobals.ToMicrometers(Value)));
    }

    public void WriteCrossSlopeInformation(double? LeftSlope, double? RightSlope)
    {
      // A missing slope prints as 0.
      var LeftValue = LeftSlope != null ? (float)LeftSlope : 0.0f;
      var RightValue = RightSlope != null ? (float)RightSlope : 0.0f;

      WriteLine(String.Format("CrossSlopeInformation = {0}<->{1}", LeftValue, RightValue));
    }

    public void WriteEnum<T>(string FormattedDumpText, T Value) where T : struct, IFormattable
    {
      if ((typeof(T).GetTypeInfo().IsEnum == false))
      {
        throw new ArgumentException("T must be an enumerated type");
      }

      // The two-string call binds to the base format overload, so FormattedDumpText is a composite
      // format with the enum's name, or its number if undefined, as {0}.
      WriteLine(FormattedDumpText, Value.ToString("g", CultureInfo.InvariantCulture));
    }
  }
} 
