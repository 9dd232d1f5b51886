/*
 * Holds an elevation range whose ends may be null, plus static helpers for NFF data. The helpers
 * convert file versions between the enum and major/minor bytes, do 2D geometry (line intersection,
 * clipping an arc to a rectangle, joining lines into polylines), and read and write stream fields.
 * Coordinates can be stored relative to an origin, elevations as fixed-point integers, and cross
 * slopes with a sentinel meaning null. The helpers keep no state of their own, but each Read
 * method must read fields in the same order and form as its Write partner, or every later field in
 * the stream is misread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TTMLib;
using SVxConverter.NFF.Linework;
using SVxConverter.NFF.Types;

namespace SVxConverter.NFF.Utils
{

  // -------------------------------------------------------------------------------
  //                       TElevationBoundingExtent
  // -------------------------------------------------------------------------------
  public struct TElevationBoundingExtent
  {
    /// <summary>
    /// The range is valid only when both ends are set and MaxZ &gt;= MinZ; a range with equal ends
    /// counts as valid.
    /// </summary>
    public double? MinZ, MaxZ;
    public static TElevationBoundingExtent Create(double? AMinZ, double? AMaxZ)
    {
      TElevationBoundingExtent Result = new TElevationBoundingExtent();
      Result.MinZ = AMinZ;
      Result.MaxZ = AMaxZ;
      return Result;
    }

    /// <summary>
    /// Returns MaxZ - MinZ for a valid range (10 to 25 gives 15), and null otherwise.
    /// </summary>
    private double? GetExtentSize()
    {
      double? Result;

      if (IsValidExtent())
      {
        if (MaxZ == null || MinZ == null) return null;
        return (MaxZ.GetValueOrDefault() - MinZ.GetValueOrDefault());
      }
      else
      {
        Result = null;
      }
      return Result;
    }

    /// <summary>
    ///  Determines the elevation at the middle of the elevation range.
    ///  If there is no valid (ie fully-specified) elevation range then
    ///  the function returns null
    /// </summary>
    private double? GetMidExtentValue()
    {
      double? Result;

      if (IsValidExtent())
      {
        if (MaxZ == null || MinZ == null) return null;
        // For example, MinZ 10 and MaxZ 25 give 10 + 15 / 2 = 17.5.
        Result = MinZ.GetValueOrDefault() + (((MaxZ.GetValueOrDefault() - MinZ.GetValueOrDefault()) / 2.0));
      }
      else
      {
        Result = null;
      }
      return Result;
    }

    /// <summary>
    /// False when either end is null or the range is inverted, so both Clear and SetInverted leave
    /// an invalid range.
    /// </summary>
    public bool IsValidExtent()
    {
      bool Result = MinZ.HasValue && MaxZ.HasValue;
      if (Result)
      {
        return MaxZ.Value >= MinZ.Value;
      }
      Result = false;
      return Result;
    }

    public void Clear()
    {
      MinZ = null;
      MaxZ = null;
    }

    /// <summary>
    /// Min above Max makes the range invalid. Because both ends are finite-comparable rather than
    /// null, a later min/max accumulation takes the first real value for both ends.
    /// </summary>
    public void SetInverted()
    {
      MinZ = double.PositiveInfinity;
      MaxZ = double.NegativeInfinity;
    }

    /// <summary>
    /// Writes MinZ then MaxZ; ReadFromStream reads them back in the same order.
    /// </summary>
    public void WriteToStream(Stream stream)
    {
      TTMLib.StreamHelper.WriteDoubleToStream(stream, MinZ);
      TTMLib.StreamHelper.WriteDoubleToStream(stream, MaxZ);
    }

    public void ReadFromStream(Stream stream)
    {
      MinZ = TTMLib.StreamHelper.ReadDoubleFromStream(stream);
      MaxZ = TTMLib.StreamHelper.ReadDoubleFromStream(stream);
    }

    /// <summary>
    /// Each value is right-aligned in nine characters; a null end prints as blanks.
    /// </summary>
    public string AsText()
    {
      return string.Format("Min:{0,9} Max:{1,9}", MinZ, MaxZ);

    }

    public void Assign(TElevationBoundingExtent Source)
    {
      MinZ = Source.MinZ;
      MaxZ = Source.MaxZ;
    }
  }

  // -------------------------------------------------------------------------------
  //                                 NFFUtils
  // -------------------------------------------------------------------------------
  public static class NFFUtils
  {
    public enum NFFColours
    {
      Black = 0,
      DarkGrey = 8
    };

    private const int kNullFixedPoint32 = int.MinValue;

    #region File versions

    /// <summary>
    /// Versions up to 1.6 use major 1 with the enum's numeric value as the minor number. Versions
    /// up to ILX_v4_0 count majors up from 2 at nffVer2_000 with minor 0, so nffVer2_000 gives 2.0
    /// and the next value gives 3.0. Anything later gives 0.0.
    /// </summary>
    public static void AssignMajorMinorVersionNumbersFromFileVersion(TNFFFileVersions FileVersion, out byte MajorVer, out byte MinorVer)
    {
      if (FileVersion <= TNFFFileVersions.nffVersion1_6)
      {
        MajorVer = 1;
        MinorVer = (byte)FileVersion;
      }
      else if (FileVersion <= TNFFFileVersions.ILX_v4_0)
      {
        MajorVer = (byte)(2 + FileVersion - TNFFFileVersions.nffVer2_000);
        MinorVer = 0;
      }
      else
      {
        MajorVer = 0;
        MinorVer = 0;
      }
    }

    /// <summary>
    /// Inverse of the mapping above. Major 1 with minor 0..6 casts the minor straight to the enum,
    /// so 1.3 becomes enum value 3. Majors 2..4 need minor 0. Any other pair, such as 5.0 or 2.1,
    /// leaves Undefined and returns false.
    /// </summary>
    public static bool SetFileVersionFromMinorMajorVersionNumbers(byte MajorVer, byte MinorVer, out TNFFFileVersions FileVersion)
    {
      FileVersion = TNFFFileVersions.nffVersion_Undefined;
      if (MajorVer == 1 && MinorVer <= 6)
        FileVersion = (TNFFFileVersions)MinorVer;
      else if (MinorVer == 0 && MajorVer >= 2 && MajorVer <= 4)
        FileVersion = TNFFFileVersions.nffVer2_000 + (MajorVer - 2);
      return FileVersion != TNFFFileVersions.nffVersion_Undefined;
    }

    #endregion

    #region Geometry

    /// <summary>
    /// Rejects NaN, infinities and inverted ranges; zero width or height is accepted.
    /// </summary>
    public static bool NFFValidExtentRange(double MinX, double MinY, double MaxX, double MaxY)
    {
      return double.IsFinite(MinX) && double.IsFinite(MinY) && double.IsFinite(MaxX) && double.IsFinite(MaxY) &&
             MinX <= MaxX && MinY <= MaxY;
    }

    /// <summary>
    /// With no separator, LastIndexOfAny gives -1, so the whole string is returned.
    /// </summary>
    public static string GetFileNameForPath(string Path)
    {
      return Path.Substring(Path.LastIndexOfAny(new[] { '/', '\\' }) + 1);
    }

    public static double Sqr(double X)
    {
      return X * X;
    }

    // Offsets (N, E) by Dist along the bearing (degrees clockwise from north)
    public static void OffsetCoordDist(double N, double E, out double N2, out double E2, double Bearing, double Dist)
    {
      // Bearing 0 moves north only; bearing 90 moves east by Dist, with a tiny floating-point
      // residue in N from Cos.
      N2 = N + Dist * Math.Cos(Bearing * Math.PI / 180.0);
      E2 = E + Dist * Math.Sin(Bearing * Math.PI / 180.0);
    }

    // The angle in degrees [0, 360) swept going from StartAngle to EndAngle, clockwise or anticlockwise
    public static double CalcIncludedAngle(double StartAngle, double EndAngle, bool Clockwise)
    {
      // C# % keeps the dividend's sign, so negatives are lifted by 360. Anticlockwise from 350 to
      // 10 gives (10 - 350) % 360 = -340, then 20. Equal angles give 0.
      double Result = (Clockwise ? StartAngle - EndAngle : EndAngle - StartAngle) % 360.0;
      return Result < 0.0 ? Result + 360.0 : Result;
    }

    public static void CalculateTriListExtents(List<TTTMTriangle> Triangles, out double MinX, out double MinY, out double MaxX, out double MaxY)
    {
      // Each extent starts at the opposite limit so the first triangle replaces it. An empty list
      // leaves MinX = double.MaxValue and MaxX = double.MinValue.
      MinX = MinY = double.MaxValue;
      MaxX = MaxY = double.MinValue;
      foreach (var tri in Triangles)
      {
        double TMinX, TMinY, TMaxX, TMaxY;
        tri.GetExtents(out TMinX, out TMinY, out TMaxX, out TMaxY);
        MinX = Math.Min(MinX, TMinX);
        MinY = Math.Min(MinY, TMinY);
        MaxX = Math.Max(MaxX, TMaxX);
        MaxY = Math.Max(MaxY, TMaxY);
      }
    }

    // Intersection of the lines (or, with SegmentsOnly, the segments) 1-2 and 3-4. IsEqual is set
    // when they are collinear; collinear segments intersect when they overlap.
    public static bool LinesIntersect(double X1, double Y1, double X2, double Y2, double X3, double Y3, double X4, double Y4,
      out double X, out double Y, bool SegmentsOnly, out bool IsEqual)
    {
      const double Eps = 1.0E-12;
      // D is the cross product of the two directions; near zero means the lines are parallel.
      double D = (X2 - X1) * (Y4 - Y3) - (Y2 - Y1) * (X4 - X3);
      X = 0.0;
      Y = 0.0;
      IsEqual = false;
      if (Math.Abs(D) < Eps)
      {
        IsEqual = Math.Abs((X3 - X1) * (Y2 - Y1) - (Y3 - Y1) * (X2 - X1)) < Eps;
        if (!IsEqual)
          return false;
        // T3 and T4 give P3 and P4 as fractions along 1-2; the segments overlap when [min, max] of
        // these meets [0, 1]. The reported point is P3 itself. A zero-length 1-2 sets both to 0.
        double Len = Sqr(X2 - X1) + Sqr(Y2 - Y1);
        double T3 = Len == 0.0 ? 0.0 : ((X3 - X1) * (X2 - X1) + (Y3 - Y1) * (Y2 - Y1)) / Len;
        double T4 = Len == 0.0 ? 0.0 : ((X4 - X1) * (X2 - X1) + (Y4 - Y1) * (Y2 - Y1)) / Len;
        X = X3;
        Y = Y3;
        return !SegmentsOnly || (Math.Max(T3, T4) >= 0.0 && Math.Min(T3, T4) <= 1.0);
      }
      // T is the fraction along 1-2 and U along 3-4. For (0,0)-(2,0) against (1,-1)-(1,1), D = 4
      // and T = U = 2 / 4 = 0.5, giving (1,0).
      double T = ((X3 - X1) * (Y4 - Y3) - (Y3 - Y1) * (X4 - X3)) / D;
      double U = ((X3 - X1) * (Y2 - Y1) - (Y3 - Y1) * (X2 - X1)) / D;
      X = X1 + T * (X2 - X1);
      Y = Y1 + T * (Y2 - Y1);
      return !SegmentsOnly || (T >= -Eps && T <= 1.0 + Eps && U >= -Eps && U <= 1.0 + Eps);
    }

    // Pieces of the arc (angles in degrees, maths convention) lying inside the rectangle, in the arc's
    // direction. StartAngle == EndAngle is a full circle; a piece with equal angles is the whole circle.
    public static List<TSection> ClipArcToRect(double CX, double CY, double RX, double RY, double StartAngle, double EndAngle,
      double MinX, double MinY, double MaxX, double MaxY, bool Clockwise)
    {
      var Result = new List<TSection>();
      // Angles are handled as offsets from From, the arc's anticlockwise start, so a clockwise arc
      // is walked backwards from its EndAngle.
      bool FullCircle = StartAngle == EndAngle;
      double From = Clockwise ? EndAngle : StartAngle;
      double Sweep = FullCircle ? 360.0 : CalcIncludedAngle(StartAngle, EndAngle, Clockwise);
      var Cuts = new List<double> { 0.0, Sweep };
      var Crossings = new List<double>();
      foreach (double EdgeX in new[] { MinX, MaxX })
      {
        // Where the arc crosses each vertical edge: cos(angle) = C gives the angles ±acos(C);
        // edges beyond the radius give none.
        double C = (EdgeX - CX) / RX;
        if (Math.Abs(C) <= 1.0)
          Crossings.AddRange(new[] { Math.Acos(C) * 180.0 / Math.PI, -Math.Acos(C) * 180.0 / Math.PI });
      }
      foreach (double EdgeY in new[] { MinY, MaxY })
      {
        // Where the arc crosses each horizontal edge: sin(angle) = S gives asin(S) and 180 -
        // asin(S).
        double S = (EdgeY - CY) / RY;
        if (Math.Abs(S) <= 1.0)
          Crossings.AddRange(new[] { Math.Asin(S) * 180.0 / Math.PI, 180.0 - Math.Asin(S) * 180.0 / Math.PI });
      }
      foreach (double Angle in Crossings)
      {
        // Only crossings strictly inside the sweep become cuts; 0 and Sweep are already present.
        double Rel = CalcIncludedAngle(From, Angle, false);
        if (Rel > 0.0 && Rel < Sweep)
          Cuts.Add(Rel);
      }
      Cuts.Sort();

      var Pieces = new List<double[]>();
      // Each gap between cuts is kept if its midpoint lies in the rectangle. Gaps shorter than
      // 1e-9 degrees are dropped, and kept gaps that touch exactly are merged.
      for (int I = 0; I + 1 < Cuts.Count; I++)
      {
        if (Cuts[I + 1] - Cuts[I] < 1.0E-9)
          continue;
        double Mid = (From + (Cuts[I] + Cuts[I + 1]) / 2.0) * Math.PI / 180.0;
        double PX = CX + RX * Math.Cos(Mid), PY = CY + RY * Math.Sin(Mid);
        if (PX < MinX || PX > MaxX || PY < MinY || PY > MaxY)
          continue;
        if (Pieces.Count > 0 && Pieces.Last()[1] == Cuts[I])
          Pieces.Last()[1] = Cuts[I + 1];
        else
          Pieces.Add(new[] { Cuts[I], Cuts[I + 1] });
      }
      // A full circle lying wholly inside comes back as one section with equal angles.
      if (FullCircle && Pieces.Count == 1 && Pieces[0][0] == 0.0 && Pieces[0][1] == 360.0)
      {
        Result.Add(new TSection { StartAngle = StartAngle, EndAngle = StartAngle });
        return Result;
      }
      // A full circle cut into pieces that touch both 0 and 360 is joined across the seam. For a
      // unit circle at (0,0) clipped to x in [0, 2], pieces [0,90] and [270,360] become [270,450],
      // returned as 270 to 90.
      if (FullCircle && Pieces.Count > 1 && Pieces[0][0] == 0.0 && Pieces.Last()[1] == 360.0)
      {
        Pieces.Last()[1] = 360.0 + Pieces[0][1];
        Pieces.RemoveAt(0);
      }
      foreach (var Piece in Pieces)
      {
        // Angles are turned back into absolute values mod 360; a clockwise section is swapped so
        // it starts at its own start.
        double S = (From + Piece[0]) % 360.0, E = (From + Piece[1]) % 360.0;
        Result.Add(Clockwise ? new TSection { StartAngle = E, EndAngle = S } : new TSection { StartAngle = S, EndAngle = E });
      }
      return Result;
    }

    // Chains the line entities of the list into polylines (other entities are kept); null when there are no lines
    public static TNFFLineWorkEntityList NFFConvertLinesToPolyLines(TNFFLineWorkEntityList Entities)
    {
      // Only plain line elements are chained; every other entity is copied into the result ahead
      // of the polylines.
      var Lines = Entities.OfType<TNFFLineworkLineEntity>().Where(e => e.ElementType == TNFFLineWorkElementType.kNFFLineWorkLineElement).ToList();
      if (!Lines.Any())
        return null;

      var Result = TNFFLineWorkEntityList.Create();
      Result.AddRange(Entities.Except(Lines));
      // Lines are indexed by exact start and end points, so only coordinates that match exactly
      // join, and a line drawn in reverse does not join.
      var ByStart = Lines.GroupBy(l => (l.X1, l.Y1)).ToDictionary(g => g.Key, g => g.ToList());
      var ByEnd = Lines.GroupBy(l => (l.X2, l.Y2)).ToDictionary(g => g.Key, g => g.ToList());
      var Used = new HashSet<TNFFLineworkLineEntity>();
      // Returns the first line not yet used that starts (or ends) at the given point, or null.
      Func<Dictionary<(double, double), List<TNFFLineworkLineEntity>>, double, double, TNFFLineworkLineEntity> Next = (Map, X, Y) =>
      {
        List<TNFFLineworkLineEntity> Candidates;
        return Map.TryGetValue((X, Y), out Candidates) ? Candidates.FirstOrDefault(l => !Used.Contains(l)) : null;
      };

      // Each unused line seeds a chain. The chain first grows forward through lines whose start
      // matches the current end, then backward through lines whose end matches the current start,
      // so each line lands in exactly one polyline.
      foreach (var Line in Lines)
      {
        if (!Used.Add(Line))
          continue;
        var Chain = new LinkedList<TNFFLineworkLineEntity>();
        Chain.AddFirst(Line);
        for (var L = Next(ByStart, Line.X2, Line.Y2); L != null && Used.Add(L); L = Next(ByStart, L.X2, L.Y2))
          Chain.AddLast(L);
        for (var L = Next(ByEnd, Line.X1, Line.Y1); L != null && Used.Add(L); L = Next(ByEnd, L.X1, L.Y1))
          Chain.AddFirst(L);

        // The polyline takes colour and Is3D from the seed line. Its vertices are the chain's
        // first start point followed by each line's end point, so (0,0)-(1,0) and (1,0)-(2,0) give
        // three vertices.
        var PolyLine = TNFFLineworkPolyLineEntity.Create();
        PolyLine.Colour = Line.Colour;
        PolyLine.Is3D = Line.Is3D;
        PolyLine.Vertices.Add(TNFFLineworkPolyLineVertexEntity.Create(PolyLine, Chain.First.Value.X1, Chain.First.Value.Y1, Chain.First.Value.Z1, null));
        foreach (var L in Chain)
          PolyLine.Vertices.Add(TNFFLineworkPolyLineVertexEntity.Create(PolyLine, L.X2, L.Y2, L.Z2, null));
        Result.Add(PolyLine);
      }
      return Result;
    }

    #endregion

    #region Stream codecs (coordinates relative to the origin)

    /// <summary>
    /// Colours are a single byte.
    /// </summary>
    public static int ReadColourFromStream(Stream stream)
    {
      return StreamHelper.ReadByteFromStream(stream);
    }

    public static void WriteColourToStream(Stream stream, byte Colour)
    {
      StreamHelper.WriteByteToStream(stream, Colour);
    }

    public static void ReadCoordFromStream(Stream stream, out double X, out double Y, double? OriginX, double? OriginY)
    {
      // A null origin counts as 0. Calling .Value means a null stored coordinate throws
      // InvalidOperationException here.
      X = StreamHelper.ReadDoubleFromStream(stream).Value + OriginX.GetValueOrDefault();
      Y = StreamHelper.ReadDoubleFromStream(stream).Value + OriginY.GetValueOrDefault();
    }

    public static void ReadCoordFromStream(Stream stream, out double? X, out double? Y, double OriginX, double OriginY)
    {
      // Nullable arithmetic keeps a null stored coordinate null.
      X = StreamHelper.ReadDoubleFromStream(stream) + OriginX;
      Y = StreamHelper.ReadDoubleFromStream(stream) + OriginY;
    }

    public static void WriteCoordToStream(Stream stream, double? X, double? Y, double OriginX, double OriginY)
    {
      // Stored values are offsets from the origin: X 1012.5 with origin 1000 is written as 12.5.
      StreamHelper.WriteDoubleToStream(stream, X - OriginX);
      StreamHelper.WriteDoubleToStream(stream, Y - OriginY);
    }

    // Elevations are 32 bit fixed point millimetres; int.MinValue is null
    public static double? ReadFixedPoint32FromStream(Stream stream)
    {
      // For example, 12345 reads back as 12.345.
      int Value = StreamHelper.ReadIntegerFromStream(stream);
      return Value == kNullFixedPoint32 ? (double?)null : Value / 1000.0;
    }

    public static void WriteElevationToStream(Stream stream, double? Elevation)
    {
      // Elevations are rounded to millimetres, so 12.3456 is written as 12346.
      StreamHelper.WriteIntegerToStream(stream, Elevation.HasValue ? (int)Math.Round(Elevation.Value * 1000.0) : kNullFixedPoint32);
    }

    public static void ReadCrossSlopeInformationFromStream(Stream stream, out double? LeftSlope, out double? RightSlope)
    {
      LeftSlope = ReadCrossSlope(stream);
      RightSlope = ReadCrossSlope(stream);
    }

    private static double? ReadCrossSlope(Stream stream)
    {
      // A value equal to the sentinel becomes null; any other value is returned as read.
      float? Value = StreamHelper.ReadSingleFromStream(stream);
      return Value == NFFConstants.kNFFNullCrossSlopeValue ? null : Value;
    }

    public static void WriteCrossSlopeInformationToStream(Stream stream, double? LeftSlope, double? RightSlope)
    {
      // A null slope is written as the sentinel. Real slopes are narrowed to float precision.
      StreamHelper.WriteSingleToStream(stream, (float)(LeftSlope ?? NFFConstants.kNFFNullCrossSlopeValue));
      StreamHelper.WriteSingleToStream(stream, (float)(RightSlope ?? NFFConstants.kNFFNullCrossSlopeValue));
    }

    /// <summary>
    /// Stored as the min corner then the max corner, each relative to the origin.
    /// </summary>
    public static void ReadRectFromStream(Stream stream, out double MinX, out double MinY, out double MaxX, out double MaxY, double? OriginX, double? OriginY)
    {
      ReadCoordFromStream(stream, out MinX, out MinY, OriginX, OriginY);
      ReadCoordFromStream(stream, out MaxX, out MaxY, OriginX, OriginY);
    }

    public static void WriteRectToStream(Stream stream, double? MinX, double? MinY, double? MaxX, double? MaxY, double OriginX, double OriginY)
    {
      WriteCoordToStream(stream, MinX, MinY, OriginX, OriginY);
      WriteCoordToStream(stream, MaxX, MaxY, OriginX, OriginY);
    }

    /// <summary>
    /// Unlike the coordinate codecs, no origin is applied. X and Y must be present, while Z may be
    /// null.
    /// </summary>
    public static void ReadXYZFromStream(Stream stream, out double X, out double Y, out double? Z)
    {
      X = StreamHelper.ReadDoubleFromStream(stream).Value;
      Y = StreamHelper.ReadDoubleFromStream(stream).Value;
      Z = StreamHelper.ReadDoubleFromStream(stream);
    }

    public static void ReadXYZFromStream(Stream stream, out double? X, out double? Y, out double? Z)
    {
      X = StreamHelper.ReadDoubleFromStream(stream);
      Y = StreamHelper.ReadDoubleFromStream(stream);
      Z = StreamHelper.ReadDoubleFromStream(stream);
    }

    public static void WriteXYZToStream(Stream stream, double? X, double? Y, double? Z)
    {
      StreamHelper.WriteDoubleToStream(stream, X);
      StreamHelper.WriteDoubleToStream(stream, Y);
      StreamHelper.WriteDoubleToStream(stream, Z);
    }

    #endregion
  }
}
