/*
 * Represents one square cell of a larger grid, holding one linework file and a list of surface
 * files, one per surface index. The cell's extents come from the owner's grid origin, grid size
 * and this cell's X/Y indices. Linework entities are clipped against those extents and clipped
 * copies are stored. Triangles go unclipped into the surface file for their index, which is
 * created when first needed. The contents are later written out together, dumped as text, or saved
 * per surface as TTM streams from a caller-supplied factory.
 */
using System;
using SVxConverter.NFF.Linework;
using SVxConverter.NFF.Types;
using TTMLib;
using System.IO;
using System.Linq;
using SVxConverter.NFF.Utils;
using TTMLib.TriStore;

namespace SVxConverter.NFF
{
  public class TNFFGrid
  {
    /// <summary>
    /// Created in the constructor and owned by this cell; every clipped linework entity is appended
    /// to its Entities list.
    /// </summary>
    private TNFFGridLineworkFile FLineWorkGridFile;
    /// <summary>
    /// Usually in creation order, so list position matches SurfaceIndex, but GetSurfaceFile does
    /// not depend on that.
    /// </summary>
    private TNFFGridSurfaceFileList FSurfaceFiles;
    private int FGridIndexX;
    private int FGridIndexY;
    /// <summary>
    /// Integer world extents of the cell, set only by UpdateExtents or the public setters; changing
    /// the grid indices through their properties does not refresh them.
    /// </summary>
    private int FMinX;
    private int FMinY;
    private int FMaxX;
    private int FMaxY;
    private TNFFFile FOwner;

    public TNFFGridLineworkFile LineWorkGridFile
    {
      get
      {
        return FLineWorkGridFile;
      }
      private set
      {
        FLineWorkGridFile = value;
      }
    }

    public int SurfaceFileCount
    // Compatability - prefer calling GetSurfaceFileCount
    {
      get
      {
        return GetSurfaceFileCount();
      }
    }

    /// <summary>
    /// Unlike assigning GridIndexX directly, this also recomputes the extents so they match the new
    /// index.
    /// </summary>
    protected void SetGridIndexX(int value)
    {
      GridIndexX = value;
      UpdateExtents();
    }

    protected void SetGridIndexY(int value)
    {
      GridIndexY = value;
      UpdateExtents();
    }

    /// <summary>
    /// Extents follow origin + index * size. For example, origin X 1000, grid size 500 and index 3
    /// give MinX 2500 and MaxX 3000. With no owner, all four are zero.
    /// </summary>
    protected void UpdateExtents()
    {
      if (Owner != null)
      {
        MinX = Owner.GridOriginX + GridIndexX * Owner.GridSize;
        MaxX = MinX + Owner.GridSize;

        MinY = Owner.GridOriginY + GridIndexY * Owner.GridSize;
        MaxY = MinY + Owner.GridSize;
      }
      else
      {
        MinX = 0;
        MaxX = 0;

        MinY = 0;
        MaxY = 0;
      }
    }

    public TNFFGridSurfaceFile GetSurfaceFile(int SurfaceIndex)
    // This *WILL* create a surface file, a TNFFGridSurfaceFile, the first time it's asked for it
    // It will be added to the ownership list for this grid
    {
      TNFFGridSurfaceFile Result;

      // Fast path when position equals surface index. For a negative index the comparison with
      // Count is still true.
      if (SurfaceIndex < FSurfaceFiles.Count && FSurfaceFiles[SurfaceIndex].SurfaceIndex == SurfaceIndex)
        return FSurfaceFiles[SurfaceIndex];

      // Fallback linear search, needed when surfaces were requested out of order. For example,
      // requesting 2 then 0 gives the list [2, 0], so asking for 0 fails the fast path and is
      // found here at position 1.
      for (int EachIndex = 0; EachIndex < FSurfaceFiles.Count; EachIndex++)
      {
        if (FSurfaceFiles[EachIndex].SurfaceIndex == SurfaceIndex)
          return FSurfaceFiles[EachIndex];
      }

      // Only reached when no file has this index, so each surface index has at most one file.
      Result = TNFFGridSurfaceFile.Create(this, SurfaceIndex);
      FSurfaceFiles.Add(Result);
      return Result;
    }

    public int GetSurfaceFileCount()
    {
      return FSurfaceFiles.Count;
    }

    internal void WriteSurfaceFilesToDisk(string Location, TNFFFileVersions NFFVersion)
    {
      // Location should be a full directory + file path
      LineWorkGridFile.SaveDataToNFFStreamEx(Location + LineWorkGridFile.GridCellFileName(GridIndexX, GridIndexY), MinX, MinY);
      // The linework file name is built from the grid indices and appended to Location. The
      // surface list receives the same indices and the cell's lower-left corner.
      FSurfaceFiles.SaveAll(Location, GridIndexX, GridIndexY, MinX, MinY, NFFVersion);
    }

    #region Public, published functions/properties
    /// <summary>
    /// The setter only stores the value; use SetGridIndexX or call UpdateExtents afterwards to keep
    /// MinX and MaxX consistent.
    /// </summary>
    public int GridIndexX
    {
      get
      {
        return FGridIndexX;
      }
      set
      {
        FGridIndexX = value;
      }
    }

    public int GridIndexY
    {
      get
      {
        return FGridIndexY;
      }
      set
      {
        FGridIndexY = value;
      }
    }

    public int MinX
    {
      get
      {
        return FMinX;
      }
      set
      {
        FMinX = value;
      }
    }

    public int MinY
    {
      get
      {
        return FMinY;
      }
      set
      {
        FMinY = value;
      }
    }

    public int MaxX
    {
      get
      {
        return FMaxX;
      }
      set
      {
        FMaxX = value;
      }
    }

    public int MaxY
    {
      get
      {
        return FMaxY;
      }
      set
      {
        FMaxY = value;
      }
    }

    public TNFFFile Owner
    {
      get
      {
        return FOwner;
      }
      private set
      {
        FOwner = value;
      }
    }

    /// <summary>
    /// Extents are computed here from the owner with indices 0, so a cell created without indices
    /// covers the owner's origin cell.
    /// </summary>
    protected TNFFGrid(TNFFFile AOwner)
    // Create one of these from the top TNFFFile level
    {
      Owner = AOwner;
      UpdateExtents();
      FSurfaceFiles = TNFFGridSurfaceFileList.Create();
      LineWorkGridFile = TNFFGridLineworkFile.Create(this);
    }

    public static TNFFGrid Create(TNFFFile AOwner)
    {
      return new TNFFGrid(AOwner);
    }

    public static TNFFGrid Create(TNFFFile AOwner, int AGridIndexX, int AGridIndexY)
    {
      var Result = new TNFFGrid(AOwner);
      Result.GridIndexX = AGridIndexX;
      Result.GridIndexY = AGridIndexY;

      // Needed because the property setters above do not recompute extents.
      Result.UpdateExtents();
      return Result;
    }

    /// <summary>
    /// Inclusive test: points exactly on any edge or corner count as inside.
    /// </summary>
    public bool IncludesPoint(double X, double Y)
    {
      if (X >= MinX && X <= MaxX && Y >= MinY && Y <= MaxY)
        return true;

      return false;
    }

    /// <summary>
    /// Treats points on the boundary as outside, so it is not the negation of IncludesPoint; a
    /// boundary point makes both return true.
    /// </summary>
    public bool NotIncludesPoint(double X, double Y)
    {
      // Does the point given fall outside the bounds of this grid?
      if (X <= MinX || X >= MaxX || Y <= MinY || Y >= MaxY)
        return true;

      return false;
    }

    public bool IncludesPointExceptBoundary(double X, double Y)
    {
      if (X > MinX && Y > MinY && X < MaxX && Y < MaxY)
        return true;

      return false;
    }

    /// <summary>
    /// Overlap needs one of three tests: a triangle corner in the cell, a cell corner in the
    /// triangle, or an edge crossing the cell. The clipped coordinates are discarded; only the clip
    /// result matters.
    /// </summary>
    public bool IncludesTriangle(TTMLib.TTTMTriangle tri)
    {
      double P1X = tri.GetVertex(0).X;
      double P1Y = tri.GetVertex(0).Y;

      double P2X = tri.GetVertex(1).X;
      double P2Y = tri.GetVertex(1).Y;

      double P3X = tri.GetVertex(2).X;
      double P3Y = tri.GetVertex(2).Y;

      // First, is any corner point of the triangle inside the geographic extent of the grid?
      if (IncludesPoint(P1X, P1Y) || IncludesPoint(P2X, P2Y) || IncludesPoint(P3X, P3Y))
        return true;

      // Or does one or more corner points of the grid fall within the triangle?
      if (tri.PointInTriangle(MinX, MinY) || tri.PointInTriangle(MinX, MaxY) || tri.PointInTriangle(MaxX, MinY) || tri.PointInTriangle(MaxX, MaxY))
        return true;

      // Now check the edges against each other
      double EMinX, EMinY, EMaxX, EMaxY;
      bool ZeroLength;

      if (ClipLineToGrid(P1X, P1Y, P2X, P2Y, out EMinX, out EMinY, out EMaxX, out EMaxY, out ZeroLength))
        return true;

      if (ClipLineToGrid(P2X, P2Y, P3X, P3Y, out EMinX, out EMinY, out EMaxX, out EMaxY, out ZeroLength))
        return true;

      return ClipLineToGrid(P3X, P3Y, P1X, P1Y, out EMinX, out EMinY, out EMaxX, out EMaxY, out ZeroLength);
    }

    /// <summary>
    /// Clips the segment against left, right, bottom and top edges in turn, each step seeing the
    /// coordinates clipped so far. It returns false as soon as both ends lie beyond the same edge.
    /// Example: cell 0..100 in both axes, segment (-50,50) to (50,50). The left clip moves the
    /// first end to (0,50), and the result is (0,50) to (50,50).
    /// </summary>
    public bool ClipLineToGrid(double x1, double y1, double x2, double y2, out double cX1, out double cY1, out double cX2, out double cY2, out bool ZeroLengthLine)
    {
      bool Result;
      cX1 = x1;
      cY1 = y1;
      cX2 = x2;
      cY2 = y2;

      // Measured on the unclipped input, so it flags a short original segment, not a short clipped
      // piece.
      ZeroLengthLine = NFFGlobals.Hypot(x1 - x2, y1 - y2) < NFFConstants.kNFFArcFlatness;
      Result = true;

      // Clip to the left edge
      if (cX1 < MinX)
        Result = ComputeXClip(out cX1, out cY1, MinX, x1, y1, x2, y2, cX2 >= MinX);
      else if (cX2 < MinX)
        Result = ComputeXClip(out cX2, out cY2, MinX, x2, y2, x1, y1, cX1 >= MinX);

      // Clip to the right edge
      if (Result)
      {
        // Interpolation uses the original end points; they lie on the same line as the partly
        // clipped ones, so the crossing point is unchanged.
        if (cX1 > MaxX)
          Result = ComputeXClip(out cX1, out cY1, MaxX, x1, y1, x2, y2, cX2 <= MaxX);
        else if (cX2 > MaxX)
          Result = ComputeXClip(out cX2, out cY2, MaxX, x2, y2, x1, y1, cX1 <= MaxX);
      }

      // Clip to bottom
      if (Result)
      {
        // For horizontal edges the X helper is reused with x and y swapped, so the clip value is a
        // Y and the interpolated result is an X.
        if (cY1 < MinY)
          Result = ComputeXClip(out cY1, out cX1, MinY, y1, x1, y2, x2, cY2 >= MinY);
        else if (cY2 < MinY)
          Result = ComputeXClip(out cY2, out cX2, MinY, y2, x2, y1, x1, cY1 >= MinY);
      }

      // Clip to top
      if (Result)
      {
        if (cY1 > MaxY)
          Result = ComputeXClip(out cY1, out cX1, MaxY, y1, x1, y2, x2, cY2 <= MaxY);
        else if (cY2 > MaxY)
          Result = ComputeXClip(out cY2, out cX2, MaxY, y2, x2, y1, x1, cY1 <= MaxY);
      }

      return Result;
    }

    /// <summary>
    /// For each edge, the min and max pairs are the edge's end points, so one of the two axes is
    /// constant.
    /// </summary>
    public void EdgeCoordinates(int EdgeIndex, out double EMinX, out double EMinY, out double EMaxX, out double EMaxY)
    {
      // EdgeIndex must be 0 to 3 (inclusive)
      // 0 = top, 1 = right, 2 = bottom, 3 = left
      switch (EdgeIndex)
      {
        case NFFConstants.kNFFGridTopEdge:
          EMinX = MinX;
          EMaxY = MaxY;
          EMaxX = MaxX;
          EMinY = MaxY;
          break;
        case NFFConstants.kNFFGridRightEdge:
          EMinX = MaxX;
          EMaxX = MaxX;
          EMinY = MinY;
          EMaxY = MaxY;
          break;
        case NFFConstants.kNFFGridBottomEdge:
          EMinX = MinX;
          EMaxX = MaxX;
          EMinY = MinY;
          EMaxY = MinY;
          break;
        case NFFConstants.kNFFGridLeftEdge:
          EMinX = MinX;
          EMaxX = MinX;
          EMinY = MinY;
          EMaxY = MaxY;
          break;
        default:
          // Any index outside the four edge constants is rejected rather than returning undefined
          // coordinates.
          throw new ArgumentOutOfRangeException(NumberedStrings.Lookup(35718));
      }
    }

    /// <summary>
    /// The triangle is not checked against the extents; the caller decides which cell gets it. A
    /// new surface file is created if SurfaceIndex has none.
    /// </summary>
    public void AddTriangle(TTTMTriangle Tri, int SurfaceIndex)
    // Adds a triangle to a grid
    {
      // We barely do anything here. We find the appropriate data structure to add the tri to
      GetSurfaceFile(SurfaceIndex).AppendTriangle(Tri);
    }

    public void SaveSurfacesAsTTMFiles(string Location, TNFFFile.CreateFileStreamFunc createFileFunc)
    // Save out surface files as TTM files, to the Location given
    // Each "cell" will produce as many files as it has surface files
    {
      for (int i = 0; i < FSurfaceFiles.Count; i++)
      {
        // One path per surface, built from a looked-up format string with the location, both grid
        // indices and the surface index.
        string path = string.Format(NumberedStrings.Lookup(35824),
                                Location,
                                GridIndexX,
                                GridIndexY,
                                FSurfaceFiles[i].SurfaceIndex);

        // Each stream is disposed right after its surface is saved, so one open file is held at a
        // time.
        using (var stream = createFileFunc(path))
        {
          FSurfaceFiles[i].TTM.SaveToFile(stream);
        }
      }
    }

    /// <summary>
    /// True when the cell holds any linework entity or any surface file with at least one triangle.
    /// Surface files that exist but are empty do not count.
    /// </summary>
    public bool HasData
    {
      get
      {
        if (LineWorkGridFile.Entities.Any())
          return true;

        foreach (var EachSurface in FSurfaceFiles)
        {
          if (EachSurface.TTM.Triangles.Any())
            return true;
        }

        return false;
      }
    }

    public void DumpToText(TTextDumpStream stream)
    {
      // Refreshed first so the dumped extents reflect the current indices and owner, even if they
      // were set without UpdateExtents.
      UpdateExtents();

      stream.WriteLine(NumberedStrings.Lookup(35809), GetType().Name);
      stream.Indent();
      stream.WriteExtents(MinX, MinY,
                            MaxX, MaxY,
                            MinX, MinY);
      FSurfaceFiles.DumpToText(stream, MinX, MinY);
      LineWorkGridFile.DumpToText(stream, MinX, MinY);
      stream.Unindent();
    }

    /// <summary>
    /// Returns true when any part of the entity landed in this cell. Points and text are kept
    /// unchanged only if their position is inside, boundary included. Other kinds get clipped
    /// copies, so the same entity can be added to several cells.
    /// </summary>
    public bool AddLineworkEntity(TNFFLineWorkEntity entity)
    // Add a given linework entity - figure out where the entity is properly supposed to go,
    // based on its data - is it inside the grid extents, span grids, that kind of thing.
    {
      double EX1;
      double EY1;
      double EX2;
      double EY2;
      double? EZ1;
      double? EZ2;
      bool ZeroLength;
      bool done = false;
      double EPS = NFFConstants.kNFFZeroAreaEpsilon;

      switch (entity.ElementType)
      {
        case TNFFLineWorkElementType.kNFFLineWorkPointElement:
          var pt = entity as TNFFLineworkPointEntity;
          done = IncludesPoint(pt.X.Value, pt.Y.Value);
          if (done)
            addToLinework(entity);
          break;

        case TNFFLineWorkElementType.kNFFLineWorkLineElement:
          var line = entity as TNFFLineworkLineEntity;
          // Clipped lines whose original length is below the flatness threshold are dropped, and
          // the method returns false for them.
          if (ComputeLineClip(line.X1, line.Y1, line.X2, line.Y2, line.Z1, line.Z2,
                              out EX1, out EY1, out EX2, out EY2, out EZ1, out EZ2, out ZeroLength) && !ZeroLength)
          {
            done = true;
            addToLinework(TNFFLineworkLineEntity.Create(line.Colour, EX1, EY1, EZ1, EX2, EY2, EZ2));
            // The new line is the last entity appended, so the 3D flag is copied onto it here.
            LineWorkGridFile.Entities.Last().Is3D = entity.Is3D;
          }
          break;

        case TNFFLineWorkElementType.kNFFLineWorkArcElement:
          done = ClipArcToGrid(entity as TNFFLineworkArcEntity);
          break;

        case TNFFLineWorkElementType.kNFFLineWorkCircleElement:
          done = ClipArcToGrid(entity as TNFFLineworkCircleEntity);
          break;

        case TNFFLineWorkElementType.kNFFLineWorkTextElement:
          var txt = entity as TNFFLineworkTextEntity;
          done = IncludesPoint(txt.X, txt.Y);
          if (done)
            addToLinework(entity);
          break;

        case TNFFLineWorkElementType.kNFFLineWorkPolyLineElement:
        case TNFFLineWorkElementType.kNFFLineWorkPolygonElement:
          var pl = entity as TNFFLineworkPolyLineEntity;
          TNFFLineworkPolyLineEntity NewPL = null;
          // A polygon runs one extra segment, from the last vertex back to the first; for a
          // polyline the modulo below never wraps.
          int MaxI = pl.VertexCount() - (entity is TNFFLineworkPolygonEntity ? 0 : 1);

          for (int I = 0; I < MaxI; I++)
          {
            var pp = pl.Vertices[I];
            // Segments that miss the cell reset NewPL in the else branch, so each run of
            // consecutive inside segments becomes its own new polyline. Polygon pieces are stored
            // as polylines.
            var pp2 = pl.Vertices[(I + 1) % pl.VertexCount()];

            if (ComputeLineClip(pp.X, pp.Y, pp2.X, pp2.Y, pp.Z, pp2.Z,
                                out EX1, out EY1, out EX2, out EY2, out EZ1, out EZ2, out ZeroLength))
            {
              // The piece is added to the linework before it has vertices; vertices are appended
              // to the same object as later segments are clipped.
              if (NewPL == null)
              {
                NewPL = TNFFLineworkPolyLineEntity.Create();
                NewPL.Colour = entity.Colour;
                NewPL.Is3D = entity.Is3D;
                addToLinework(NewPL);
              }

              // The start point is skipped when it matches the previous end within the flatness
              // threshold, so adjoining segments do not repeat a shared vertex.
              if (NewPL.VertexCount() == 0 ||
                  PointsDiffer(NewPL.Vertices.Last().X, NewPL.Vertices.Last().Y, NewPL.Vertices.Last().Z, EX1, EY1, EZ1))
                NewPL.Vertices.Add(TNFFLineworkPolyLineVertexEntity.Create(NewPL, EX1, EY1, EZ1, null));

              // The segment leaves the grid, or this is the last one - close off this piece
              if (I == MaxI - 1 || Math.Abs(EX2 - pp2.X) > EPS || Math.Abs(EY2 - pp2.Y) > EPS)
              {
                if (NewPL.VertexCount() > 0 &&
                    PointsDiffer(NewPL.Vertices.Last().X, NewPL.Vertices.Last().Y, NewPL.Vertices.Last().Z, EX2, EY2, EZ2))
                  NewPL.Vertices.Add(TNFFLineworkPolyLineVertexEntity.Create(NewPL, EX2, EY2, EZ2, null));

                // Clearing NewPL means the next inside segment opens a new piece.
                NewPL = null;
              }

              done = true;
            }
            else
              NewPL = null;
          }
          break;

        case TNFFLineWorkElementType.kNFFLineWorkSmoothedPolyLineElement:
          var SPL = entity as TNFFLineworkSmoothedPolyLineEntity;
          TNFFLineworkSmoothedPolyLineEntity NewSPL = null;
          // Smoothed polylines are always treated as open: with MaxI2 = count - 1 the modulo below
          // never wraps. An empty entity gives -1 and the loop does not run.
          int MaxI2 = SPL.VertexCount() - 1;

          for (int I = 0; I < MaxI2; I++)
          {
            var SPLP1 = SPL.Vertices[I];
            var SPLP2 = SPL.Vertices[(I + 1) % SPL.VertexCount()];

            if (ComputeLineClip(SPLP1.X, SPLP1.Y, SPLP2.X, SPLP2.Y, SPLP1.Z, SPLP2.Z,
                                out EX1, out EY1, out EX2, out EY2, out EZ1, out EZ2, out ZeroLength))
            {
              if (NewSPL == null)
              {
                NewSPL = TNFFLineworkSmoothedPolyLineEntity.Create();
                NewSPL.Colour = SPL.Colour;
                NewSPL.Is3D = SPL.Is3D;
                addToLinework(NewSPL);
              }

              if (NewSPL.VertexCount() == 0 ||
                  PointsDiffer(NewSPL.Vertices.Last().X, NewSPL.Vertices.Last().Y, NewSPL.Vertices.Last().Z, EX1, EY1, EZ1))
                NewSPL.Vertices.Add(TNFFLineworkPolyLineVertexEntity.Create(NewSPL, EX1, EY1, EZ1, null));

              // The segment leaves the grid, or this is the last one - close off this piece
              if (I == MaxI2 - 1 || Math.Abs(EX2 - SPLP2.X) > EPS || Math.Abs(EY2 - SPLP2.Y) > EPS)
              {
                if (NewSPL.VertexCount() > 0 &&
                    PointsDiffer(NewSPL.Vertices.Last().X, NewSPL.Vertices.Last().Y, NewSPL.Vertices.Last().Z, EX2, EY2, EZ2))
                  NewSPL.Vertices.Add(TNFFLineworkPolyLineVertexEntity.Create(NewSPL, EX2, EY2, EZ2, null));

                NewSPL = null;
              }

              done = true;
            }
            else
              NewSPL = null;
          }
          break;

        default:
          break;
      }

      return done;
    }

    #endregion Public, published functions/properties

    #region Private functions and procedures

    /// <summary>
    /// Arcs and circles become angle ranges via ClipArcToRect, and each range becomes a circle, an
    /// arc or a run of chords. Heights are interpolated along the original arc.
    /// </summary>
    private bool ClipArcToGrid(TNFFLineWorkEntity entity)
    // Returns true if the given definition made it into this grid or not, doesn't evaluate itself against other grids in any way
    // This is here as a helper function for AddLineworkEntity, actual arcs and circles should come through here for computation
    {
      bool Result = false;
      bool SingleArcEdgePoint = true;
      bool Clockwise = true;
      double StartAngle;
      double EndAngle;
      double Radius;
      double CX;
      double CY;
      double CZ;
      double ArcLength;
      double? Z1;
      double? Z2;

      var arc = entity as TNFFLineworkArcEntity;
      if (arc != null)
      {
        arc.GetStartEndAnglesRadius(out StartAngle, out EndAngle, out Radius);
        SingleArcEdgePoint = arc.SingleArcEdgePoint;
        CX = arc.CX;
        CY = arc.CY;
        CZ = arc.CZ;

        // An arc flagged as a single edge point is a full turn, so its length is 360 * Radius.
        // Lengths here are degrees times radius, which matches the CalcIncludedAngle * Radius
        // distances used below.
        if (SingleArcEdgePoint)
          ArcLength = 360.0 * Radius;
        else
          ArcLength = arc.IncludedAngle() * Radius;

        Clockwise = arc.WasClockWise;
        Z1 = arc.Z1;
        Z2 = arc.Z2;
      }
      else
      {
        var circle = entity as TNFFLineworkCircleEntity;
        Radius = circle.Radius;
        // A circle is handled as a full turn starting and ending at angle 0, at one constant
        // height (0 when it has none).
        StartAngle = EndAngle = 0.0;
        CX = circle.X;
        CY = circle.Y;
        CZ = circle.Z.HasValue ? circle.Z.Value : 0.0;
        ArcLength = 360.0 * Radius;
        Z2 = CZ;
        Z1 = Z2;
      }

      var arccliplist = NFFUtils.ClipArcToRect(CX, CY, Radius, Radius, StartAngle, EndAngle,
                                              MinX, MinY, MaxX, MaxY, Clockwise);
      // An empty clip list means no part of the arc lies in the cell, so nothing is added and
      // false is returned.
      if (arccliplist.Count <= 0)
        return Result;

      for (int I = 0; I < arccliplist.Count; I++)
      {
        double SX, SY, EX, EY, SZ, EZ;
        // Remembers where this piece's entities start, so the 3D flag can be set on all of them
        // after any decomposition.
        int FirstAdded = LineWorkGridFile.Entities.Count;

        NFFUtils.OffsetCoordDist(CY, CX, out SY, out SX, 90.0 - arccliplist[I].StartAngle, Radius);
        NFFUtils.OffsetCoordDist(CY, CX, out EY, out EX, 90.0 - arccliplist[I].EndAngle, Radius);

        // Heights go linearly by angular distance from the original start. Example: Z1 10, Z2 20,
        // a 90 degree arc of radius 5 (ArcLength 450) and a piece starting 45 degrees in give
        // StartDist 225 and SZ 15.
        if (Z1.HasValue && Z2.HasValue)
        {
          double StartDist = NFFUtils.CalcIncludedAngle(StartAngle, arccliplist[I].StartAngle, Clockwise) * Radius;
          double EndDist = NFFUtils.CalcIncludedAngle(StartAngle, arccliplist[I].EndAngle, Clockwise) * Radius;

          if (ArcLength == 0.0)
          {
            SZ = Z1.Value + StartDist * (Z2.Value - Z1.Value);
            EZ = Z1.Value + EndDist * (Z2.Value - Z1.Value);
          }
          else
          {
            SZ = Z1.Value + StartDist / ArcLength * (Z2.Value - Z1.Value);
            EZ = Z1.Value + EndDist / ArcLength * (Z2.Value - Z1.Value);
          }
        }
        else
        {
          SZ = 0.0;
          EZ = 0.0;
        }

        // A single-edge-point arc whose clipped range has equal start and end angles is written
        // back as a whole circle.
        if (SingleArcEdgePoint && arccliplist[I].StartAngle == arccliplist[I].EndAngle && Radius > 0.0)
        {
          addToLinework(TNFFLineworkCircleEntity.Create(entity.Colour, CX, CY, CZ, Radius));
        }
        else if (Radius > NFFConstants.kNFFMaxSVLLineworkArcRadius)
        {
          // Break the arc up into lines that stay within the decomposition tolerance
          double dist = Radius - NFFConstants.kNFFSVLArcDecompositionTolerance;
          // The chord angle, in degrees, whose gap from the arc equals the decomposition
          // tolerance: 2 * acos((R - t) / R) radians. For example, radius 1000 and tolerance 0.01
          // give about 0.5125 degrees.
          double MinArcFlatness = 360.0 / Math.PI * Math.Acos(dist / Radius);
          double ArcIncAngle = NFFUtils.CalcIncludedAngle(arccliplist[I].StartAngle, arccliplist[I].EndAngle, Clockwise);
          // With the example above, a 90 degree piece gives 175 + 1 = 176 chords. A zero included
          // angle gives one step, so the division by ArcIncAngle in the loop is never reached.
          int Steps = (int)Math.Truncate(Math.Abs(ArcIncAngle) / MinArcFlatness) + 1;

          if (Steps == 1)
            addToLinework(TNFFLineworkLineEntity.Create(entity.Colour, SX, SY, SZ, EX, EY, EZ));
          else
          {
            double IndAngle = ArcIncAngle / Steps;

            for (int Step = 0; Step < Steps; Step++)
            {
              double dx, dy, lastdx, lastdy;

              NFFUtils.OffsetCoordDist(CY, CX, out dy, out dx, 90.0 - (arccliplist[I].StartAngle + Step * IndAngle), Radius);
              NFFUtils.OffsetCoordDist(CY, CX, out lastdy, out lastdx, 90.0 - (arccliplist[I].StartAngle + (Step + 1) * IndAngle), Radius);

              double dz = SZ + Step * IndAngle / ArcIncAngle * (EZ - SZ);
              double lastdz = SZ + (Step + 1) * IndAngle / ArcIncAngle * (EZ - SZ);

              // The first and last chords use the exact clipped end points SX/SY and EX/EY, not
              // recomputed ones, so the chain meets the cell edges exactly.
              if (Step == 0)
                addToLinework(TNFFLineworkLineEntity.Create(entity.Colour, SX, SY, SZ, lastdx, lastdy, lastdz));
              else if (Step == Steps - 1)
                addToLinework(TNFFLineworkLineEntity.Create(entity.Colour, dx, dy, dz, EX, EY, EZ));
              else
                addToLinework(TNFFLineworkLineEntity.Create(entity.Colour, dx, dy, dz, lastdx, lastdy, lastdz));
            }
          }
        }
        else
          addToLinework(TNFFLineworkArcEntity.Create(entity.Colour, SX, SY, SZ, EX, EY, EZ, CX, CY, CZ, Clockwise, SingleArcEdgePoint));

        // Covers everything added for this piece: one circle, one arc, or all chords.
        for (int K = FirstAdded; K < LineWorkGridFile.Entities.Count; K++)
          LineWorkGridFile.Entities[K].Is3D = entity.Is3D;
        Result = true;
      }

      return Result;
    }

    private bool PointsDiffer(double X1, double Y1, double? Z1, double X2, double Y2, double? Z2)
    {
      // Points differ when their planar distance is at least the flatness threshold, or, when both
      // heights are present, when the heights differ by more than it.
      bool Result = NFFGlobals.Hypot(X1 - X2, Y1 - Y2) >= NFFConstants.kNFFArcFlatness;

      if (!Result)
      {
        if (Z2.HasValue && Z1.HasValue)
          Result = Math.Abs(Z2.Value - Z1.Value) > NFFConstants.kNFFArcFlatness;
        else
          Result = false;
      }

      return Result;
    }

    private void addToLinework(TNFFLineWorkEntity entity)
    // Just add the given entity to this grids linework file
    {
      LineWorkGridFile.Entities.Add(entity);
    }

    private bool ComputeLineClip(double x1, double y1, double x2, double y2, double? z1, double? z2,
                                 out double RX1, out double RY1, out double RX2, out double RY2,
                                 out double? RZ1, out double? RZ2, out bool ZeroLengthLine)
    {
      bool Result;
      RZ1 = null;
      RZ2 = null;

      Result = ClipLineToGrid(x1, y1, x2, y2, out RX1, out RY1, out RX2, out RY2, out ZeroLengthLine);
      if (!Result)
        return Result;

      // A missing height at either end makes both clipped heights 0.0 rather than null.
      if (!z1.HasValue || !z2.HasValue)
      {
        RZ1 = 0.0;
        RZ2 = 0.0;
      }
      else if (ZeroLengthLine)
      {
        RZ1 = z1;
        RZ2 = z2;
      }
      else
      {
        // Interpolate the heights of the clipped end points along the line
        double LineLength = Math.Sqrt(NFFUtils.Sqr(x2 - x1) + NFFUtils.Sqr(y2 - y1));
        // Both distances are measured from the original start. Example: (0,0) at height 10 to
        // (100,0) at height 20, clipped to start at x = 25, gives RZ1 12.5.
        double StartDist = Math.Sqrt(NFFUtils.Sqr(x1 - RX1) + NFFUtils.Sqr(y1 - RY1));
        double EndDist = Math.Sqrt(NFFUtils.Sqr(x1 - RX2) + NFFUtils.Sqr(y1 - RY2));

        // Zero-length lines took the branch above, so LineLength is not near zero here.
        RZ1 = z1 + StartDist / LineLength * (z2 - z1);
        RZ2 = z1 + EndDist / LineLength * (z2 - z1);
      }

      return Result;
    }

    private bool ComputeXClip(out double RX, out double RY, double X, double X1, double Y1, double X2, double Y2, bool OtherEndInside)
    {
      bool Result;
      RX = 0.0;
      RY = 0.0;

      // The other end also lies beyond this edge, so the whole segment misses the cell; the
      // outputs stay 0 and are unused because the clip fails.
      if (!OtherEndInside)
        Result = false;
      else
      {
        RX = X;
        // For a nearly vertical segment (X nearly constant), Y1 is used instead of dividing by a
        // tiny difference. Otherwise Y is interpolated: (0,0) to (10,20) clipped at X 5 gives Y
        // 10.
        if (Math.Abs(X2 - X1) < NFFConstants.kNFFZeroAreaEpsilon)
          RY = Y1;
        else
          RY = Y1 + (X - X1) * (Y2 - Y1) / (X2 - X1);

        Result = true;
      }

      return Result;
    }

    #endregion Private functions and procedures
  }
}
