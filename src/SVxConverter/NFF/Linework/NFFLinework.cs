/*
 * Holds the lookup tables for linework entity kinds and the helpers that build, merge and grow
 * axis-aligned bounding boxes, where a null box stands for no extent yet so boxes can be folded
 * together one at a time.
 */
using System;
using SVxConverter.NFF.Types;
using TTMLib;
using System.Runtime.CompilerServices;

namespace SVxConverter.NFF.Linework
{
  public static class NFFLinework
  {
    /// <summary>
    /// Entity classes indexed in the same order as the names in NFFLineWorkEntityTypeNames; that
    /// table has one extra trailing UNKNOWN entry with no class here.
    /// </summary>
    public static readonly Type[] NFFLineWorkEntityTypeClass = new Type[]
    {
      typeof(TNFFLineworkLineEntity),                // LINE
      typeof(TNFFLineworkPolyLineEntity),            // POLYLINE
      typeof(TNFFLineworkPolygonEntity),             // POLYGON
      typeof(TNFFLineworkSmoothedPolyLineEntity),    // SMOOTHED_POLYLINE
      typeof(TNFFLineworkArcEntity),                 // ARC
      typeof(TNFFLineworkPointEntity),               // POINT
      typeof(TNFFLineworkTextEntity),                // TEXT
      typeof(TNFFLineworkCircleEntity)               // CIRCLE
    };

    public static readonly string[] NFFLineWorkEntityTypeNames = new string[] {"LINE", "POLYLINE", "POLYGON", "SMOOTHED_POLYLINE", "ARC", "POINT", "TEXT", "CIRCLE", "UNKNOWN"};

    public static TNFFBoundingBox? AddNFFBoundingBoxes(TNFFBoundingBox? BBox1, TNFFBoundingBox? BBox2)
    {
      // Really just a Min/Max calc across the bounding rectangles
      if (BBox1 == null) return BBox2;
      // With both present each field is read through Value, so a box with a null field throws
      // here; (0,0,2,2) and (1,-1,3,1) give (0,-1,3,2).
      if (BBox2 == null) return BBox1;

      return new TNFFBoundingBox(
        Math.Min(BBox1.Value.MinX.Value, BBox2.Value.MinX.Value),
        Math.Min(BBox1.Value.MinY.Value, BBox2.Value.MinY.Value),
        Math.Max(BBox1.Value.MaxX.Value, BBox2.Value.MaxX.Value),
        Math.Max(BBox1.Value.MaxY.Value, BBox2.Value.MaxY.Value)
        );
    }

    public static TNFFBoundingBox NFFBoundingBox(double minX, double minY, double maxX, double maxY)
    {
      return new TNFFBoundingBox
      {
        MinX = minX,
        MinY = minY,
        MaxX = maxX,
        MaxY = maxY
      };
    }

    public static TNFFBoundingBox ExtendBoundingBox(TNFFBoundingBox BBox, double X, double Y)
    {
      // Returns a new box instead of changing BBox, so callers must keep the result; every field
      // of BBox must be set or Value throws.
      return new TNFFBoundingBox
      {
        MinX = Math.Min(BBox.MinX.Value, X),
        MinY = Math.Min(BBox.MinY.Value, Y),
        MaxX = Math.Max(BBox.MaxX.Value, X),
        MaxY = Math.Max(BBox.MaxY.Value, Y)
      };
    }
  }
  public struct TNFFBoundingBox
  {
    public double? MinX, MinY, MaxX, MaxY;

    public TNFFBoundingBox(double? minX, double? minY, double? maxX, double? maxY)
    {
      MinX = minX;
      MinY = minY;
      MaxX = maxX;
      MaxY = maxY;
    }
  }
}
