using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SVxConverter.NFF.Types;
using TTMLib;
using SVxConverter.NFF.Utils;

namespace SVxConverter.NFF
{
  // A NFF Grid file containing a Triangulated Irregular Network (TIN) surface model
  public class TNFFGridSurfaceFile : TNFFGridFile
  {
    // The TTM model that stores the TIN surface model
    private TBrimetoTINModel FTTM;

    public TBrimetoTINModel TTM 
    {
      get { return FTTM; }
      private set { FTTM = value; }
    }

    // The number of this surface - a grid may contain multiple surfaces
    // laid over the top of each other (!)
    private int FSurfaceIndex;

    public int SurfaceIndex
    {
      get { return FSurfaceIndex; }
      set { FSurfaceIndex = value; }
    }

    // The maximum number of triangle edges that can be added. Note that
    // each triangle may have more then one edge added...
    private const int kMaxTriEdges = 1024*1024*1024;

    // The maximum number of edges associated with each triangle.
    private ushort kMaximumTriEdges;

    // TriangleList holds a list of the TTTMTriangles that will form
    // the final TIN model.
    private List<Object> FTriangleList = new List<Object>();

    internal List<Object> TriangleList
    {
      get { return FTriangleList; }
    }

    // Triangles referenced by index when sorting edge lists.
    private List<TTTMTriangle> Triangles = new List<TTTMTriangle>();

    // Path and filename of the grid cell file into which this surface is stored
    private String FGridCellFileName;

    // Selects the order of the centroid coordinates used when sorting edge lists:
    // X then Y when set, Y then X otherwise.
    private bool compareXFirst;

    /// <summary>
    /// Every surface file starts with an empty TTM model and surface index 0.
    /// </summary>
    private TNFFGridSurfaceFile(TNFFGrid AOwner) : base(AOwner)
    {
      TTM = TBrimetoTINModel.Create();
      TriangleList.Capacity = 2048;

      SurfaceIndex = 0;
      FGridCellFileName = String.Empty;
    }

    // Struct used to provide per-triangle information while traversing the
    // triangle list. Used to find edges intersecting each other
    //
    // Each triangle can have zero or more edges associated with it.
    internal class TTriangleEdgeList
    {
    // This is the triangle as an NFF stored structure
      public TNFFSurfaceTriangle tri = new TNFFSurfaceTriangle();

      // The vertex indices of the end points of each edge.
      public TEdgeVertexPair[] Edges = new TEdgeVertexPair[3];

      // This is the number of edges we have associated with this triangle
      public byte Count;
    }

    // Appends the edge between the two given vertices to the edge list of the
    // given triangle, recording the header's edge count against it.
    private void AddEdgeToTriangle(SVxConverter.NFF.Types.TNFFSurfaceGridFileHeader fh, int cur_tri, int first_index, int second_index,
        TTriangleEdgeList[] TriangleList)
    {
      // A side with no neighbour has only one triangle to record it against.
      if (cur_tri == SVxNFFConstants.kInvalidNFF)
        return;

      TTriangleEdgeList ct = TriangleList[cur_tri];

      // The edge is recorded under the current fh.NEdges, so this must run before NEdges is
      // incremented. Each triangle gets each of its three sides once, which fills exactly the
      // three slots.
      ct.tri.Edge[ct.Count] = fh.NEdges;
      ct.Edges[ct.Count].StartVertex = first_index;
      ct.Edges[ct.Count].EndVertex = second_index;
      ct.Count += 1;
    }

    // Collects the indices of the triangles in the list that have a side intersecting
    // the given edge of the owning grid, sorts them by triangle centroid and replaces
    // each with the tag of its triangle less one. LoserCount returns the number found.
    private void ComputeTrianglePointLookupArray(List<TTTMTriangle> TriangleList, int array_index, ref ushort LoserCount, ushort[] DeletableEdges)
    {
      // Count all the edges that can be deleted...
      LoserCount = 0;

      double X1, Y1, X2, Y2;

      (Owner as TNFFGrid).EdgeCoordinates(array_index, out X1, out Y1, out X2, out Y2);

      // Iterate through the triangle connection list to see likely interfering lines...
      int i = 0;

      while (i < TriangleList.Count)
      {
        TTTMTriangle tri = TriangleList[i];

        bool failed = false;
        double XPos, YPos;
        bool IsEq;
        for (int j = 0; j < 3; j += 1)
        {
          // A triangle is listed once if any of its three sides intersects the grid edge.
          if (NFFUtils.LinesIntersect(X1, Y1, X2, Y2, tri.GetVertex(j).X, tri.GetVertex(j).Y,
            tri.GetVertex((j + 1) % 3).X,
            tri.GetVertex((j + 1) % 3).Y, out XPos, out YPos, true, out IsEq))
          {
            failed = true;
            break;
          }
        }

        if (failed)
        {
          // DeletableEdges must have room for one entry per triangle; the caller sizes it to the
          // triangle count.
          DeletableEdges[LoserCount] = (ushort)i;
          LoserCount += 1;
        }

        i += 1;
      }

      if (LoserCount > 0)
      {
        // Edges 0 and 2 sort by X first, the others by Y first...
        compareXFirst = (array_index == NFFConstants.kNFFGridTopEdge || array_index == NFFConstants.kNFFGridBottomEdge);

        // CompareEdgeList indexes Owner.Triangles, so TriangleList must be that same list.
        Array.Sort(DeletableEdges, 0, LoserCount, new CompareEdgeList(this));
      }

      // Copy the safe and sorted edge indices into the edge list...
      for (int j = 0; j < LoserCount; j += 1)
        DeletableEdges[j] = (ushort)(TriangleList[DeletableEdges[j]].Tag - 1);
    }

    // Swap two entries of the basis vectors and of the triangle's edge list
    private void Swap(TTriangleEdgeList tr, double[] XBasis, double[] YBasis, int first, int second)
    {
      double t = XBasis[first];
      XBasis[first] = XBasis[second];
      XBasis[second] = t;

      t = YBasis[first];
      YBasis[first] = YBasis[second];
      YBasis[second] = t;

      // Keeps the stored edge indices aligned with their basis values.
      NFFGlobals.Swap(ref tr.tri.Edge[first], ref tr.tri.Edge[second]);
    }

    // Sorts the triangle's edges by the sums of the X coordinates of their end points,
    // and by the sums of the Y coordinates where those are equal
    private void sort_boundry_vertex_order(TTriangleEdgeList tri)
    {
      // End-point sums are twice the midpoint, so they order edges the same way midpoints would,
      // e.g. (0,0)-(2,4) gives X 2, Y 4.
      double[] XBasis = new double[3], YBasis = new double[3];
      int index;

      // Set up the basis vectors...
      for (index = 0; index < 3; index +=1)
      {
        XBasis[index] = TTM.Vertices[tri.Edges[index].StartVertex].X + TTM.Vertices[tri.Edges[index].EndVertex].X;
        YBasis[index] = TTM.Vertices[tri.Edges[index].StartVertex].Y + TTM.Vertices[tri.Edges[index].EndVertex].Y;
      }

      // An exchange sort over three entries; edges whose X and Y sums are both equal keep their
      // order.
      for (index = 0; index < 3; index +=1)
      {
        for (int check_index = index + 1; check_index < 3; check_index +=1)
        {
          if (XBasis[index] > XBasis[check_index])
          {
            Swap(tri, XBasis, YBasis, index, check_index);
          }
          else if (XBasis[index] == XBasis[check_index])
          {
            if (YBasis[index] > YBasis[check_index])
            {
              Swap(tri, XBasis, YBasis, index, check_index);
            }
          }
        }
      }
    }

    internal override void DumpToText(Types.TTextDumpStream stream, int originX, int originY)
    {
      stream.WriteLine("//{0} Grid cell file: '{1}'", this.GetType().Name, FGridCellFileName);
      stream.Indent();

      stream.WriteLine("model:\t{0}\tcoordinate resolution:\t{1}\televation resolution:\t{2}", TTM.ModelName, TTM.CoordinateResolution, TTM.ElevationResolution);
      stream.WriteLine("startpoints:\t{0}\tedges:\t{1}\ttriangles:\t{2}\tvertices:\t{3}",
        ((List<TTMLib.TTTMStartPoint>)TTM.StartPoints).Count,
        ((List<TTMLib.TTTMTriangle>)TTM.Edges).Count,
        TTM.Triangles.Count,
        TTM.Vertices.Count);

      stream.Unindent();
    }

    public static TNFFGridSurfaceFile Create(TNFFGrid AOwner)
    {
      return new TNFFGridSurfaceFile(AOwner);
    }

    public static TNFFGridSurfaceFile Create(TNFFGrid AOwner, int ASurfaceIndex)
    {
      var Res = new TNFFGridSurfaceFile(AOwner);

      Res.SurfaceIndex = ASurfaceIndex;

      return Res;
    }

    public override bool DataToSave
    {
      // Counts only triangles already built into the TTM; appended but unconstructed triangles do
      // not count.
      get { return TTM.Triangles.Any(); }
    }

    // The overidden version of GridCellFileName for a surface file returns
    // an empty string, since it has not yet been told the grid's x/y indexes.
    // You should use the GridCellFileName(x,y) version of the function.
    public override string GridCellFileName()
    {
      return String.Empty;
    }

    public override string GridCellFileName(int GridIndexX, int GridIndexY)
    {
      // Also remembers the name for DumpToText, e.g. grid (3, -2) with surface 1 gives
      // "3_-2_1.SVD".
      FGridCellFileName = String.Format("{0}_{1}_{2}.SVD", GridIndexX, GridIndexY, SurfaceIndex);
      return FGridCellFileName;
    }

    // Method that constructs the TTM TIN model from the triangle list being held 
    public void ConstructTTMFromTriangleList()
    {
      // Don't do frack all if there's nothing to do...
      if (!TriangleList.Any())
        return;

      double minx, miny, maxx, maxy;

      NFFUtils.CalculateTriListExtents(TriangleList.Cast<TTTMTriangle>().ToList(),
        out minx, out miny, out maxx, out maxy);

      // Add the points to the TTM model...
      TTM.Vertices.InitPointSearch(minx, miny, maxx, maxy, 3 * TriangleList.Count);

      for (int i = 0; i < TriangleList.Count; i += 1)
      {
        var ctri = TriangleList[i] as TTTMTriangle;
        TTM.Triangles.AddTriangle(
          TTM.Vertices.AddPoint(ctri.GetVertex(0).X, ctri.GetVertex(0).Y, ctri.GetVertex(0).Z),
          TTM.Vertices.AddPoint(ctri.GetVertex(1).X, ctri.GetVertex(1).Y, ctri.GetVertex(1).Z),
          TTM.Vertices.AddPoint(ctri.GetVertex(2).X, ctri.GetVertex(2).Y, ctri.GetVertex(2).Z));
      }

      // Links are built only after all triangles exist. Clearing the list makes a repeated call a
      // no-op.
      TTM.BuildTriangleLinks();

      TriangleList.Clear();
    }

    public override bool IsSurfaceFile {
      get { return true; }
    }

    internal struct TEdgeVertexPair
    {
      public int StartVertex;
      public int EndVertex;
    }

    internal void AppendTriangle(TTTMTriangle ATriangle)
    {
      TriangleList.Add(ATriangle);
    }

    // Writes the TIN of this cell: the header, the vertices (relative to the origin, in mm), the edges
    // (each side once, with the triangles on its left and right), the triangles (their edges) and, for
    // each edge of the grid cell, the triangles crossing it.
    internal override void SaveDataToNFFStream(Stream stream, int originX, int originY)
    {
      var fh = new TNFFSurfaceGridFileHeader();
      var Mesh = TTM;

      fh.MajicNumber.InitFromMagicNumber(NFFConstants.kNFFSurfaceFileMajicNumber);
      NFFUtils.AssignMajorMinorVersionNumbersFromFileVersion(OwnerNFFFile.FileVersion, out fh.MajorVer, out fh.MinorVer);
      // The header holds these values as 16-bit numbers, so each must be at most 65535.
      fh.SurfaceID = (ushort)SurfaceIndex;
      fh.NVertices = (ushort)Mesh.Vertices.Count;
      fh.NTriangles = (ushort)Mesh.Triangles.Count;
      fh.Origin.X = originX;
      fh.Origin.Y = originY;

      // Kept in a field so CompareEdgeList can reach the triangles during boundary sorting.
      Triangles = Mesh.Triangles.Cast<TTTMTriangle>().ToList();
      // Maps each vertex to its position, which matches the order vertices are written below.
      var VertexIndex = new Dictionary<TTMLib.TriStore.TTriVertex, int>();
      for (int i = 0; i < Mesh.Vertices.Count; i += 1)
        VertexIndex[Mesh.Vertices[i]] = i;

      var TriEdges = Triangles.Select(t => new TTriangleEdgeList()).ToArray();
      var Edges = new List<TNFFSurfaceEdge>();
      for (int i = 0; i < Triangles.Count; i += 1)
      {
        for (int j = 0; j < 3; j += 1)
        {
          TTTMTriangle Neighbour = Triangles[i].GetNeighbor(j);
          int n = Neighbour == null ? SVxNFFConstants.kInvalidNFF : Neighbour.Tag - 1;
          // Each shared side is written once, by the lower-numbered triangle. e.g. triangles 0 and
          // 1 sharing a side write it at i = 0 with left 0 and right 1, and skip it at i = 1.
          if (n != SVxNFFConstants.kInvalidNFF && n < i)
            continue;

          int first = VertexIndex[Triangles[i].GetVertex(j)], second = VertexIndex[Triangles[i].GetVertex((j + 1) % 3)];
          // A side on the mesh boundary has kNFFNullEdgeIndex as its right face.
          Edges.Add(new TNFFSurfaceEdge { StartVertex = (ushort)first, EndVertex = (ushort)second, LeftFace = (ushort)i,
            RightFace = (ushort)(n == SVxNFFConstants.kInvalidNFF ? NFFConstants.kNFFNullEdgeIndex : n) });
          AddEdgeToTriangle(fh, i, first, second, TriEdges);
          AddEdgeToTriangle(fh, n, first, second, TriEdges);
          fh.NEdges += 1;
        }
      }

      // There is one list per grid-cell side; no list can hold more entries than there are
      // triangles.
      var BoundaryTris = new ushort[4][];
      for (int e = NFFConstants.kNFFGridTopEdge; e <= NFFConstants.kNFFGridLeftEdge; e += 1)
      {
        BoundaryTris[e] = new ushort[Triangles.Count];
        ComputeTrianglePointLookupArray(Triangles, e, ref fh.NBoundaryTris[e], BoundaryTris[e]);
      }

      // The header is written only after NEdges and the boundary counts are known.
      fh.SaveToStream(stream);
      foreach (var v in Mesh.Vertices)
        new TNFFSurfaceVertex { X = (v.X - originX) * 1000.0, Y = (v.Y - originY) * 1000.0, Z = (int)Math.Round(v.Z * 1000.0) }.SaveToStream(stream);
      foreach (var edge in Edges)
        edge.SaveToStream(stream);
      foreach (var t in TriEdges)
      {
        // Edge order per triangle is made canonical before writing, and any slots past the third
        // are filled with the null index.
        sort_boundry_vertex_order(t);
        for (int j = 3; j < t.tri.Edge.Length; j += 1)
          t.tri.Edge[j] = NFFConstants.kNFFNullEdgeIndex;
        t.tri.SaveToStream(stream);
      }
      for (int e = NFFConstants.kNFFGridTopEdge; e <= NFFConstants.kNFFGridLeftEdge; e += 1)
        for (int k = 0; k < fh.NBoundaryTris[e]; k += 1)
          StreamHelper.WriteWordToStream(stream, BoundaryTris[e][k]);
    }

    // Reads what SaveDataToNFFStream writes and rebuilds the TTM model from it
    internal override void LoadDataFromNFFStream(Stream stream, int srcDataStartPostion)
    {
      var fh = new TNFFSurfaceGridFileHeader();
      fh.LoadFromStream(stream);
      // Only the magic number is checked here; the version fields are not.
      if (fh.MajicNumber.ToString() != NFFConstants.kNFFSurfaceFileMajicNumber)
        throw new NotSupportedException("Invalid surface file-header magic-number");

      var Vertices = new TNFFSurfaceVertex[fh.NVertices];
      for (int i = 0; i < Vertices.Length; i += 1)
        Vertices[i].LoadFromStream(stream);
      var Edges = new TNFFSurfaceEdge[fh.NEdges];
      for (int i = 0; i < Edges.Length; i += 1)
        Edges[i].LoadFromStream(stream);
      var Tris = new TNFFSurfaceTriangle[fh.NTriangles];
      for (int i = 0; i < Tris.Length; i += 1)
      {
        Tris[i] = new TNFFSurfaceTriangle();
        Tris[i].LoadFromStream(stream);
      }
      // The boundary lists are read only to advance the stream; their contents are discarded.
      for (int e = 0; e < fh.NBoundaryTris.Length; e += 1)
        for (int k = 0; k < fh.NBoundaryTris[e]; k += 1)
          StreamHelper.ReadWordFromStream(stream);

      // Any previous model is discarded.
      TTM = TBrimetoTINModel.Create();
      var Mesh = TTM;
      // Reverses the save scaling, e.g. 12345.6 / 1000 + 1000 = 1012.3456.
      var Points = Vertices.Select(v => Mesh.Vertices.AddPoint(v.X / 1000.0 + fh.Origin.X, v.Y / 1000.0 + fh.Origin.Y, v.Z / 1000.0)).ToArray();
      for (int i = 0; i < Tris.Length; i += 1)
      {
        TNFFSurfaceEdge E0 = Edges[Tris[i].Edge[0]], E1 = Edges[Tris[i].Edge[1]];
        // If this triangle is the left face of the edge, the edge's direction gives the winding;
        // otherwise it is reversed. This keeps the orientation that was saved.
        int A = E0.LeftFace == i ? E0.StartVertex : E0.EndVertex;
        int B = E0.LeftFace == i ? E0.EndVertex : E0.StartVertex;
        // The third vertex is the end of the second side that is not on the first side, so Edge[0]
        // and Edge[1] must be different sides.
        int C = (E1.StartVertex != A && E1.StartVertex != B) ? E1.StartVertex : E1.EndVertex;
        Mesh.Triangles.AddTriangle(Points[A], Points[B], Points[C]);
      }
      Mesh.BuildTriangleLinks();
    }

    private class CompareEdgeList : IComparer<ushort>
    {
      public TNFFGridSurfaceFile Owner;

      public CompareEdgeList(TNFFGridSurfaceFile AOwner)
      {
        this.Owner = AOwner;
      }

      #region IComparer<ushort> Members

      /// <summary>
      /// The items are indices into Owner.Triangles, ordered by centroid on the primary axis and
      /// then the other axis; equal centroids compare as 0.
      /// </summary>
      public int Compare(ushort item1, ushort item2)
      {
        if (item1 == item2)
        {
          return 0;
        }

        TTMLib.TXYZ ind1 = this.Owner.Triangles[item1].Centroid, ind2 = this.Owner.Triangles[item2].Centroid;

        int res;

        if (this.Owner.compareXFirst)
        {
          res = ind1.X.Value.CompareTo(ind2.X.Value);
        }
        else
        {
          res = ind1.Y.Value.CompareTo(ind2.Y.Value);
        }

        if (res != 0)
        {
          return res;
        }
        else if (this.Owner.compareXFirst == false)
        {
          res = ind1.X.Value.CompareTo(ind2.X.Value);
        }
        else
        {
          res = ind1.Y.Value.CompareTo(ind2.Y.Value);
        }

        return res;
      }

      #endregion
    }
  }
}
