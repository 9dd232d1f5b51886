/*
 * Turns host-project surfaces, alignments and linework into NFF machine-control files (SVD for
 * surfaces and guidance, SVL for linework), and checks existing files of both kinds. Each export
 * follows the same steps: build a TNFFFile, take the plan extents of its TIN and linework, set the
 * grid origin from them, add the content, and then save through Finish or Save. Finish can write a
 * second "_linework.svl" from a background project. Surfaces become TINs with shared vertices.
 * Linework entities are mapped type by type, with arcs broken into chords, and colours are snapped
 * to a 16-entry palette. Alignments become lines, arcs and spiral polylines, split where an
 * internal parabolic vertical profile bends. Failures are thrown as MachineWriterException built
 * from CTCT error codes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brimeto.Vce.Alignment;
using Brimeto.Vce.Alignment.Linestring;
using Brimeto.Vce.Alignment.Parameters;
using Brimeto.Vce.Core.Components;
using Brimeto.Vce.Data.Construction;
using Brimeto.Vce.Data.SCS;
using Brimeto.Vce.ForeignCad;
using Brimeto.Vce.Gem;
using Brimeto.Vce.Geometry;
using Brimeto.Vce.Interfaces.Client;
using Brimeto.Vce.Interfaces.SnapIn;
using SVxConverter.NFF;
using SVxConverter.NFF.Linework;
using SVxConverter.NFF.Types;
using TTMLib;
using TTMLib.TriStore;
using CadPoint = Brimeto.Vce.ForeignCad.Point;
using CogoPoint = Brimeto.Vce.Coordinates.Point;
using CTCT = CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode;

namespace Brimeto.Vce.Data.MCWriter
{
  /// <summary>
  /// Writes the surfaces, alignments and linework of a host project as machine-control design files
  /// (SVD, SVL) through the NFF library, and checks such files.
  /// </summary>
  public class MachineDesignExporter
  {
    private const string SvdExtension = ".svd";
    private const string SvlExtension = ".svl";
    private const string LineworkFileSuffix = "_linework";
    /// <summary>
    /// The largest angle one chord may span when an arc is turned into a polyline; a 90° arc gives
    /// 18 chords.
    /// </summary>
    private const double ArcStepDegrees = 5.0;
    /// <summary>
    /// The largest spacing in distance units between sample stations on spirals and on vertical
    /// curves.
    /// </summary>
    private const double CurveStep = 5.0;

    // The 16 colours of the NFF colour index (0 black ... 8 dark grey ... 15 white)
    private static readonly int[] Palette =
    {
      0x000000, 0x000080, 0x008000, 0x008080, 0x800000, 0x800080, 0x808000, 0xC0C0C0,
      0x808080, 0x0000FF, 0x00FF00, 0x00FFFF, 0xFF0000, 0xFF00FF, 0xFFFF00, 0xFFFFFF
    };

    /// <summary>
    /// Writes the surface as folder/name.svd; with background linework asked for, the linework of the
    /// linework project (or of the project) as folder/name_linework.svl, the second path.
    /// </summary>
    public IList<string> ExportSurface(Project project, Model3D surface, string folder, string name, bool exportBackgroundLinework, MachineExportType exportType, Project lineworkProject)
    {
      // Tin throws DesignIsEmpty for a null surface and FailedToConvert for a surface with no
      // triangles.
      TBrimetoTINModel tin = Tin(surface);
      TNFFFile file = TNFFFile.Create(TNFFFileType.detail, TNFFFileVersions.nffVer2_000, NFFConstants.kNFFDefaultDefaultGridSize);
      TNFFBoundingBox box = Extents(tin, null);
      file.CalcGridOrigin(box.MinX.Value, box.MinY.Value, box.MaxX.Value, box.MaxY.Value);
      AddTin(file, tin);
      // When linework is asked for, it comes from the linework project, or from this project when
      // none is given. Passing null makes Finish write the SVD only.
      return Finish(file, Path.Combine(folder, name), SvdExtension, exportBackgroundLinework ? (lineworkProject ?? project) : null);
    }

    /// <summary>
    /// Writes an SVD holding the alignment as its main guidance alignment (horizontal geometry, heights from
    /// its vertical alignment where it has one) and the surface, if it has triangles; plus the linework file as ExportSurface.
    /// </summary>
    public IList<string> ExportAlignment(Project project, Model3D surface, ProfileView alignment, string folder, string name, bool exportBackgroundLinework, MachineExportType exportType, Project lineworkProject)
    {
      // An alignment that is missing or has no horizontal segments fails before any file is built.
      if (alignment == null || alignment.HorizontalAlignment.Segments.Count == 0)
      {
        throw Failure(CTCT.eCTCT_failedToExportAlignment);
      }
      TNFFFile file = TNFFSVDRoadingFile.Create();
      TNFFGuidableAlignmentEntity guidance = TNFFGuidableAlignmentEntity.Create(file);
      guidance.Entities.AddRange(GuidanceEntities(alignment));
      // Here the surface is optional: a null or triangle-less surface leaves the TIN out instead
      // of failing as ExportSurface does.
      TBrimetoTINModel tin = surface == null || surface.Triangles.Count == 0 ? null : Tin(surface);
      // The extents cover both the guidance entities and the TIN, so the grid spans both.
      TNFFBoundingBox box = Extents(tin, guidance.Entities);
      file.CalcGridOrigin(box.MinX.Value, box.MinY.Value, box.MaxX.Value, box.MaxY.Value);
      if (tin != null)
      {
        AddTin(file, tin);
      }
      // The guidance gets ID 0 and is named after the horizontal alignment, or after the output
      // name when that name is null.
      file.AddGuidanceAlignment(new TNFFNamedGuidanceID { ID = 0, Name = alignment.HorizontalAlignment.Name ?? name, GuidanceAlignmentType = TTMGuidanceAlignmentType.MainGuidanceAlignment }, guidance);
      return Finish(file, Path.Combine(folder, name), SvdExtension, exportBackgroundLinework ? (lineworkProject ?? project) : null);
    }

    /// <summary>
    /// Writes the project's 3D linework (3D) and its other site-map linework (2D) as folder/name.svl; with
    /// background linework asked for, that of another linework project as folder/name_linework.svl.
    /// </summary>
    public IList<string> Export3DLinestring(Project project, string folder, string name, bool exportBackgroundLinework, MachineExportType exportType, Project lineworkProject)
    {
      // Entities that qualify as 3D linework are kept as 3D, and all other site-map entities as
      // 2D.
      TNFFLineWorkEntityList entities = Linework(project, true);
      if (entities.Count == 0)
      {
        throw Failure(CTCT.eCTCT_DesignIsEmptyErr);
      }
      TNFFFile file = new TNFFSiteBackgroundFile();
      TNFFBoundingBox box = Extents(null, entities);
      file.CalcGridOrigin(box.MinX.Value, box.MinY.Value, box.MaxX.Value, box.MaxY.Value);
      file.AddLineworkEntities(entities, false);
      // A second file is written only for a different, non-null linework project, so this
      // project's linework is never written twice.
      return Finish(file, Path.Combine(folder, name), SvlExtension, exportBackgroundLinework && lineworkProject != project ? lineworkProject : null);
    }

    /// <summary>
    /// Writes the TIN of a .ttm file as folder/(its name).svd; its path, or "" when the .ttm can't be read.
    /// </summary>
    public string ExportTTMSurface(string ttmPath, string folder)
    {
      TBrimetoTINModel tin = TBrimetoTINModel.Create();
      try
      {
        // Any failure to open or load the TTM returns "" instead of throwing. Later failures, such
        // as no triangles or a failed save, still throw.
        using (Stream stream = File.OpenRead(ttmPath))
        {
          tin.LoadFromFile(stream);
        }
      }
      catch (Exception)
      {
        return string.Empty;
      }
      string name = Path.GetFileNameWithoutExtension(ttmPath);
      if (string.IsNullOrEmpty(tin.ModelName))
      {
        // The file name serves as the model name when the TTM has none; it also becomes the TIN
        // name and the error argument.
        tin.ModelName = name;
      }
      CheckTriangles(tin);
      TNFFFile file = TNFFFile.Create(TNFFFileType.detail, TNFFFileVersions.nffVer2_000, NFFConstants.kNFFDefaultDefaultGridSize);
      TNFFBoundingBox box = Extents(tin, null);
      file.CalcGridOrigin(box.MinX.Value, box.MinY.Value, box.MaxX.Value, box.MaxY.Value);
      AddTin(file, tin);
      // The output is named after the TTM file, not the model name.
      return Save(file, Path.Combine(folder, name + SvdExtension));
    }

    /// <summary>
    /// True when the file loads as an SVD (surface or roading file) of a supported version that holds a
    /// surface or a guidance alignment.
    /// </summary>
    public bool ValidateSVD(string path)
    {
      // The file is tried as a plain detail file first and then as a roading file. It is valid if
      // either one holds surfaces or named guidance.
      return Validate(path, TNFFFile.Create(TNFFFileType.detail), TNFFSVDRoadingFile.Create(), f => f.Surfaces.Count > 0 || f.NamedGuidanceIDs.Count > 0);
    }

    /// <summary>
    /// True when the file loads as an SVL (linework or paving file) of a supported version that holds
    /// data and no surface.
    /// </summary>
    public bool ValidateSVL(string path)
    {
      // An SVL must hold data, have no surfaces, and have no grid that refers to surface files.
      return Validate(path, new TNFFSiteBackgroundFile(), TNFFSVLPavingFile.Create(), f => f.HasData && f.Surfaces.Count == 0 && f.Grids.All(g => g.SurfaceFileCount == 0));
    }

    // The extension is checked by the plain file: an alignment file's type accepts none
    private static bool Validate(string path, TNFFFile file, TNFFFile alignmentFile, Func<TNFFFile, bool> holdsItsKind)
    {
      // Any exception during the checks or loads counts as invalid and gives false.
      try
      {
        if (!file.IsValidFileExtension(path))
        {
          return false;
        }
        foreach (TNFFFile candidate in new[] { file, alignmentFile })
        {
          // The first candidate that loads, has a supported version and holds its kind decides the
          // result. A load that fails falls through to the alignment type.
          if (candidate.LoadFromFile(path, (n, readOnly) => File.OpenRead(n)) && !candidate.UnsupportedFileVersion && holdsItsKind(candidate))
          {
            return true;
          }
        }
      }
      catch (Exception)
      {
      }
      return false;
    }

    private static MachineWriterException Failure(CTCT code, params string[] arguments)
    {
      // The error code is cast to ErrorCode, and its message template is filled with the arguments
      // through string.Format. The arguments are also kept on the exception.
      return new MachineWriterException((ErrorCode)code, string.Format(MachineUtilityClass.ReturnErrorMessage(code), arguments), arguments);
    }

    private static IList<string> Finish(TNFFFile file, string path, string extension, Project backgroundProject)
    {
      // The main file is saved first, so if that save throws, no linework file is written.
      List<string> result = new List<string> { Save(file, path + extension) };
      // Background linework is taken as site-map entities only, all of them 2D.
      TNFFLineWorkEntityList entities = backgroundProject == null ? null : Linework(backgroundProject, false);
      // With no background project or no linework, the result holds just the main path; otherwise
      // it holds the main path and then the linework path.
      if (entities != null && entities.Count > 0)
      {
        TNFFFile background = new TNFFSiteBackgroundFile();
        TNFFBoundingBox box = Extents(null, entities);
        background.CalcGridOrigin(box.MinX.Value, box.MinY.Value, box.MaxX.Value, box.MaxY.Value);
        background.AddLineworkEntities(entities, true);
        // For example, the base path folder/Road gives folder/Road_linework.svl.
        result.Add(Save(background, path + LineworkFileSuffix + SvlExtension));
      }
      return result;
    }

    private static string Save(TNFFFile file, string path)
    {
      string reason = string.Empty;
      TNFFErrorStatus status = TNFFErrorStatus.nffe_OK;
      TNFFFile.SaveInfo info = new TNFFFile.SaveInfo
      {
        createFileStreamFunc = n =>
        {
          try
          {
            return File.Create(n);
          }
          catch (Exception ex)
          {
            // The message of a File.Create failure is kept so the error report can show it, and
            // then the exception is rethrown.
            reason = ex.Message;
            throw;
          }
        },
        LocalUserName = Environment.UserName,
        LocalComputerName = Environment.MachineName
      };
      file.SaveToFile(path, info, ref status);
      if (status != TNFFErrorStatus.nffe_OK)
      {
        // The NFF status is mapped to a CTCT code and reported with the path and the captured
        // message, or with the status name when no message was captured.
        throw Failure(MachineUtilityClass.ConvertTnffErrorCodesToCtctErrorCodes(status), path, reason.Length > 0 ? reason : status.ToString());
      }
      return path;
    }

    #region Surfaces

    private static TBrimetoTINModel Tin(Model3D surface)
    {
      // A missing surface counts as an empty design.
      if (surface == null)
      {
        throw Failure(CTCT.eCTCT_DesignIsEmptyErr);
      }
      TBrimetoTINModel tin = TBrimetoTINModel.Create();
      tin.ModelName = surface.Name ?? string.Empty;
      // one TIN vertex per surface vertex, so that neighbouring triangles share their corners
      TTriVertex[] points = new TTriVertex[surface.Vertices.Count];
      foreach (int[] triangle in surface.Triangles)
      {
        foreach (int i in triangle)
        {
          // A TIN vertex is created the first time a triangle uses a surface vertex and reused
          // after that. Surface vertices that no triangle uses are never added. Example: triangles
          // [0,1,2] and [1,2,3] give 4 TIN vertices, not 6.
          points[i] = points[i] ?? tin.Vertices.AddPoint(surface.Vertices[i].X, surface.Vertices[i].Y, surface.Vertices[i].Z);
        }
        // Only the first three indices of each triangle form its corners.
        tin.Triangles.AddTriangle(points[triangle[0]], points[triangle[1]], points[triangle[2]]);
      }
      // A surface with no triangles fails here, before the triangle links are built.
      CheckTriangles(tin);
      tin.BuildTriangleLinks();
      return tin;
    }

    private static void CheckTriangles(TBrimetoTINModel tin)
    {
      if (tin.Triangles.Count == 0)
      {
        throw Failure(CTCT.eCTCT_FailedToConvert, tin.ModelName);
      }
    }

    private static void AddTin(TNFFFile file, TBrimetoTINModel tin)
    {
      // When the file rejects the TIN, this fails with the model name.
      if (!file.AddTIN(tin, tin.ModelName))
      {
        throw Failure(CTCT.eCTCT_FailedToConvert, tin.ModelName);
      }
    }

    // Plan extents of a TIN and of linework, either may be null
    private static TNFFBoundingBox Extents(TBrimetoTINModel tin, IEnumerable<TNFFLineWorkEntity> entities)
    {
      // The box stays null when there is no TIN and no entities, and then .Value throws
      // InvalidOperationException. Each caller passes either a TIN or a non-empty entity list.
      TNFFBoundingBox? box = null;
      if (tin != null)
      {
        double minX, minY, minZ, maxX, maxY, maxZ;
        tin.Vertices.GetLimits(out minX, out minY, out minZ, out maxX, out maxY, out maxZ);
        // Only plan X and Y go into the box; the Z limits are dropped.
        box = NFFLinework.NFFBoundingBox(minX, minY, maxX, maxY);
      }
      foreach (TNFFLineWorkEntity entity in entities ?? Enumerable.Empty<TNFFLineWorkEntity>())
      {
        box = NFFLinework.AddNFFBoundingBoxes(box, entity.BoundingBox());
      }
      return box.Value;
    }

    #endregion

    #region Linework

    // The project's site-map entities as linework; with3D: its 3D linework entities as 3D linework
    private static TNFFLineWorkEntityList Linework(Project project, bool with3D)
    {
      TNFFLineWorkEntityList entities = TNFFLineWorkEntityList.Create();
      foreach (ISnapIn item in (EntityContainerBase)project.GetMemberContainer(MandatoryContainers.BackgroundData))
      {
        // An item becomes 3D only when 3D is wanted and it qualifies as 3D linework. Otherwise the
        // site-map check decides whether it is exported at all.
        bool threeD = with3D && MachineUtilities.IsValidLinework3dEntity(item);
        TNFFLineWorkEntity entity = threeD || MachineUtilities.IsValidSiteMapEntity(item) ? Entity(project, item) : null;
        // Items of types Entity does not map come back as null and are dropped.
        if (entity != null)
        {
          // The 3D flag is set explicitly, so 2D site-map entities are marked 2D even when their
          // points have heights.
          entity.Is3D = threeD;
          entities.Add(entity);
        }
      }
      return entities;
    }

    private static TNFFLineWorkEntity Entity(Project project, ISnapIn item)
    {
      int colour = Colour(project, item);
      CadPoint point = item as CadPoint;
      if (point != null)
      {
        return TNFFLineworkPointEntity.Create(colour, point.Point0.X, point.Point0.Y, Height(point.Point0));
      }
      Poly3D poly3D = item as Poly3D;
      if (poly3D != null)
      {
        // A closed Poly3D repeats its first point at the end; for example, [A,B,C] becomes
        // A,B,C,A.
        return PolyLine(colour, poly3D.Closed ? poly3D.Points.Concat(poly3D.Points.Take(1)) : poly3D.Points);
      }
      Breakline breakline = item as Breakline;
      if (breakline != null)
      {
        return PolyLine(colour, breakline.Points);
      }
      PolyLineBase polyLine = item as PolyLineBase;
      if (polyLine != null)
      {
        // Only a PolyLine has an elevation. Its nodes with NaN Z take that elevation, while other
        // polyline types keep NaN.
        double elevation = item is PolyLine ? ((PolyLine)item).Elevation : double.NaN;
        return PolyLine(colour, Points(polyLine.Nodes.Select(n => new Point3D(n.X, n.Y, double.IsNaN(n.Z) ? elevation : n.Z)).ToList(), polyLine.Nodes.Select(n => n.Bulge).ToList(), polyLine.Closed));
      }
      LwPolyLine lwPolyLine = item as LwPolyLine;
      if (lwPolyLine != null)
      {
        LwPolyLine.LwPolyLineData data = lwPolyLine.Data;
        // All vertices of an LwPolyLine share its single elevation. The bulges are passed on so
        // that arcs become chords.
        return PolyLine(colour, Points(data.m_VertexList.Select(n => new Point3D(n.X, n.Y, data.m_Elevation)).ToList(), data.m_VertexList.Select(n => n.Bulge).ToList(), data.m_Closed));
      }
      Line line = item as Line;
      if (line != null)
      {
        return TNFFLineworkLineEntity.Create(colour, line.V1.X, line.V1.Y, Height(line.V1), line.V2.X, line.V2.Y, Height(line.V2));
      }
      Arc arc = item as Arc;
      if (arc != null)
      {
        Point3D c = arc.CenterPoint;
        // The end points are placed at the radius from the centre along the start and end angles,
        // used as radians. Example: centre (0,0), radius 10 and start angle 0 give a start at
        // (10,0). The centre's elevation parameter is 0 for a 2D centre.
        return TNFFLineworkArcEntity.Create(colour, c.X + arc.Radius * Math.Cos(arc.StartAngle), c.Y + arc.Radius * Math.Sin(arc.StartAngle), Height(c),
          c.X + arc.Radius * Math.Cos(arc.EndAngle), c.Y + arc.Radius * Math.Sin(arc.EndAngle), Height(c), c.X, c.Y, Height(c) ?? 0, false, false);
      }
      Circle circle = item as Circle;
      if (circle != null)
      {
        return TNFFLineworkCircleEntity.Create(colour, circle.CenterPoint.X, circle.CenterPoint.Y, Height(circle.CenterPoint), circle.Radius);
      }
      Text text = item as Text;
      // Text without data falls through to the null result.
      if (text != null && text.Data != null)
      {
        return TNFFLineworkTextEntity.Create(colour, text.Data.m_Point0.X, text.Data.m_Point0.Y, Height(text.Data.m_Point0), text.Data.m_TextString, text.Data.m_Height, text.Data.m_RotateAngle);
      }
      Linestring linestring = item as Linestring;
      if (linestring != null)
      {
        return PolyLine(colour, LinestringPoints(project, linestring));
      }
      // Unmapped types return null, and Linework drops them.
      return null;
    }

    private static TNFFLineworkPolyLineEntity PolyLine(int colour, IEnumerable<Point3D> points)
    {
      TNFFLineworkPolyLineEntity polyLine = TNFFLineworkPolyLineEntity.Create();
      polyLine.Colour = colour;
      foreach (Point3D p in points)
      {
        polyLine.Vertices.Add(TNFFLineworkPolyLineVertexEntity.Create(polyLine, p.X, p.Y, Height(p), null));
      }
      return polyLine;
    }

    private static double? Height(Point3D point)
    {
      // A height is given only for 3D points, so 2D points become 2D vertices.
      return point.Is3D ? point.Z : (double?)null;
    }

    // Element locations, arcs broken into chords
    private static List<Point3D> LinestringPoints(Project project, Linestring linestring)
    {
      List<Point3D> points = new List<Point3D>();
      List<double> bulges = new List<double>();
      foreach (IElement element in linestring.GetElements())
      {
        IXYZLocation xyz = element as IXYZLocation;
        IPointIdLocation pointId = element as IPointIdLocation;
        // The element's location comes either from its own XYZ or from a point ID that resolves to
        // a CogoPoint.
        CogoPoint cogo = pointId == null ? null : project.Lookup(pointId.LocationSerialNumber) as CogoPoint;
        if (xyz == null && cogo == null)
        {
          // Elements with neither kind of location are skipped, along with their arc data.
          continue;
        }
        Point3D at = xyz != null ? xyz.Position : cogo.Position;
        IArcSegment arc = element as IArcSegment;
        if (bulges.Count > 0)
        {
          // The arc data belongs to the segment that ends at this element, so its bulge is stored
          // on the previous node. bulges[i] then describes the segment from points[i] to
          // points[i+1]. The first element has no previous node, so its arc data is not used.
          bulges[bulges.Count - 1] = arc == null ? 0 : Bulge(points.Last(), at, arc);
        }
        points.Add(at);
        bulges.Add(0);
      }
      return Points(points, bulges, linestring.Closed);
    }

    // Bulge (tan of a quarter of the swept angle, positive anticlockwise) of an arc segment of a linestring
    private static double Bulge(Point3D from, Point3D to, IArcSegment arc)
    {
      double halfChord = Line2D.Length(ref from, ref to) / 2;
      // The ratio is clamped to 1 so that a chord longer than the diameter gives a 180° sweep
      // instead of a NaN from Asin.
      double half = Math.Asin(Math.Min(1.0, halfChord / Math.Abs(arc.Radius)));
      double sweep = arc.LargeSmall == ArcLargeSmall.Large ? 2 * Math.PI - 2 * half : 2 * half;
      // Example: a chord of 10 with a radius of 10 gives half = 30° and a small sweep of 60°, so
      // the bulge is tan 15° ≈ 0.268. A Large arc sweeps 300° instead, giving tan 75° ≈ 3.73, and
      // Right negates the value.
      return Math.Tan(sweep / 4) * (arc.LeftRight == Direction.Right ? -1 : 1);
    }

    // Nodes with the bulge of the segment each starts; arcs broken into chords of at most ArcStepDegrees
    private static List<Point3D> Points(List<Point3D> nodes, List<double> bulges, bool closed)
    {
      List<Point3D> points = new List<Point3D>();
      // A closed list with more than two nodes runs one extra pass and wraps to node 0, so the
      // closing segment uses the last bulge. An empty list gives no points.
      for (int i = 0; i < nodes.Count + (closed && nodes.Count > 2 ? 1 : 0); i++)
      {
        Point3D to = nodes[i % nodes.Count];
        // The first node has no segment leading into it, so it gets no bulge.
        double bulge = i == 0 ? 0 : bulges[i - 1];
        // Bulges near zero are treated as straight segments, and only the node is added.
        if (Math.Abs(bulge) > 1e-9)
        {
          Point3D from = points.Last();
          double dx = to.X - from.X, dy = to.Y - from.Y, chord = Math.Sqrt(dx * dx + dy * dy);
          double sweep = 4 * Math.Atan(bulge), left = (1 - bulge * bulge) / (4 * bulge);
          // The centre lies off the chord midpoint, perpendicular to the chord, at (1-b²)/(4b)
          // chords. A bulge of 1 puts it on the midpoint, which is a semicircle.
          double cx = (from.X + to.X) / 2 - left * dy, cy = (from.Y + to.Y) / 2 + left * dx;
          double radius = Math.Sqrt((from.X - cx) * (from.X - cx) + (from.Y - cy) * (from.Y - cy)), start = Math.Atan2(from.Y - cy, from.X - cx);
          // Example: a 180° sweep gives 36 steps, so 35 points are added between the ends. Their
          // heights are interpolated linearly from one node to the next.
          int steps = Math.Max(1, (int)Math.Ceiling(Math.Abs(sweep) * 180 / Math.PI / ArcStepDegrees));
          // A zero-length chord adds no points in between.
          for (int k = 1; k < steps && chord > 0; k++)
          {
            double angle = start + sweep * k / steps;
            points.Add(new Point3D(cx + radius * Math.Cos(angle), cy + radius * Math.Sin(angle), from.Z + (to.Z - from.Z) * k / steps));
          }
        }
        points.Add(to);
      }
      return points;
    }

    // The entity's colour, or its layer's, as the nearest of the NFF colours
    private static int Colour(Project project, ISnapIn item)
    {
      ViewableEntity viewable = item as ViewableEntity;
      System.Drawing.Color color = viewable != null ? viewable.Color : System.Drawing.Color.Empty;
      // Only a ViewableEntity has its own colour. A Linestring has only a layer, and other items
      // use layer serial 0.
      uint layerSerial = viewable != null ? viewable.Layer : (item is Linestring ? ((Linestring)item).Layer : 0);
      Layer layer = color.IsEmpty ? project.Lookup(layerSerial) as Layer : null;
      if (layer != null)
      {
        color = layer.DefaultColor;
      }
      int best = 0;
      // Picks the palette index nearest in squared RGB distance, with ties keeping the lower
      // index. Example: (200,0,0) is 5184 away from 0x800000 and 3025 away from 0xFF0000, so index
      // 12 is chosen. An empty colour with no layer has RGB 0,0,0 and maps to index 0.
      for (int i = 1; i < Palette.Length; i++)
      {
        if (ColourDistance(Palette[i], color) < ColourDistance(Palette[best], color))
        {
          best = i;
        }
      }
      return best;
    }

    private static int ColourDistance(int rgb, System.Drawing.Color color)
    {
      // The palette value is unpacked as 0xRRGGBB.
      int r = (rgb >> 16) - color.R, g = ((rgb >> 8) & 0xFF) - color.G, b = (rgb & 0xFF) - color.B;
      return r * r + g * g + b * b;
    }

    #endregion

    #region Alignments

    // Lines and arcs of the horizontal alignment, spirals as polylines, split where the vertical alignment bends
    private static List<TNFFLineWorkEntity> GuidanceEntities(ProfileView alignment)
    {
      HorizontalAlignment horizontal = alignment.HorizontalAlignment;
      // The first vertical alignment of the profile view is used. Without one, there are no
      // heights and no breaks, and every entity stays 2D.
      VerticalAlignment vertical = alignment.Cast<object>().OfType<VerticalAlignment>().FirstOrDefault();
      Profile profile = vertical == null ? null : new Profile(vertical);
      List<double> breaks = profile == null ? new List<double>() : profile.Breaks();
      int colour = (int)NFFConstants.kNFFRoadAlignmentColour;
      List<TNFFLineWorkEntity> entities = new List<TNFFLineWorkEntity>();
      horizontal.ComputePolySeg();
      foreach (HorizontalElement element in horizontal.Segments)
      {
        double start = element.StartStation, end = start + element.Length;
        List<double> stations = new List<double> { start };
        // Breaks strictly inside the element, with a 1e-6 tolerance, split it. Example: an element
        // from station 100 to 200 with a break at 150 gives two lines, 100–150 and 150–200.
        stations.AddRange(breaks.Where(s => s > start + 1e-6 && s < end - 1e-6));
        stations.Add(end);
        HorizontalArc arc = element as HorizontalArc;
        if (element is HorizontalSpiral)
        {
          // A spiral is sampled at most CurveStep apart, together with the breaks, which are
          // merged and sorted. Example: start 100 and length 12 give 3 steps, so the stations are
          // 100, 104, 108 and 112 plus any breaks.
          int steps = Math.Max(1, (int)Math.Ceiling(element.Length / CurveStep));
          TNFFLineworkPolyLineEntity polyLine = TNFFLineworkPolyLineEntity.Create();
          polyLine.Colour = colour;
          foreach (double s in stations.Concat(Enumerable.Range(1, steps - 1).Select(k => start + element.Length * k / steps)).Distinct().OrderBy(s => s))
          {
            Point3D p = PointOn(horizontal, element, s - start);
            polyLine.Vertices.Add(TNFFLineworkPolyLineVertexEntity.Create(polyLine, p.X, p.Y, Elevation(profile, s), null));
          }
          entities.Add(polyLine);
          continue;
        }
        for (int i = 1; i < stations.Count; i++)
        {
          Point3D a = PointOn(horizontal, element, stations[i - 1] - start), b = PointOn(horizontal, element, stations[i] - start);
          double? za = Elevation(profile, stations[i - 1]), zb = Elevation(profile, stations[i]);
          if (arc != null)
          {
            // A NaN distance asks PointOn for the arc's centre. The centre's height is the start
            // height, or 0 when there is no profile.
            Point3D centre = PointOn(horizontal, element, double.NaN);
            entities.Add(TNFFLineworkArcEntity.Create(colour, a.X, a.Y, za, b.X, b.Y, zb, centre.X, centre.Y, za ?? 0, arc.Direction == Direction.Right, false));
          }
          else
          {
            entities.Add(TNFFLineworkLineEntity.Create(colour, a.X, a.Y, za, b.X, b.Y, zb));
          }
        }
      }
      foreach (TNFFLineWorkEntity entity in entities)
      {
        // When there is a profile, every guidance entity is marked 3D.
        entity.Is3D = profile != null;
      }
      return entities;
    }

    private static double? Elevation(Profile profile, double station)
    {
      return profile == null ? (double?)null : profile.Elevation(station);
    }

    // The point at a distance along an element (NaN: an arc's centre); Right turns clockwise
    private static Point3D PointOn(HorizontalAlignment horizontal, HorizontalElement element, double distance)
    {
      // An azimuth gives the direction (sin, cos), measured from the Y axis toward X. The offset
      // of a right turn goes to the right of that direction.
      double sin = Math.Sin(element.StartAzimuth), cos = Math.Cos(element.StartAzimuth);
      double side = element.Direction == Direction.Left ? -1 : 1;
      double along = distance, across = 0;
      HorizontalArc arc = element as HorizontalArc;
      HorizontalSpiral spiral = element as HorizontalSpiral;
      if (arc != null)
      {
        along = double.IsNaN(distance) ? 0 : arc.Radius * Math.Sin(distance / arc.Radius);
        // On an arc, along = R·sin(d/R) and across = R·(1−cos(d/R)); NaN gives (0, R), which is
        // the centre. Example: heading north, a right arc of R = 10 at d = 5π gives a point 10
        // north and 10 east.
        across = double.IsNaN(distance) ? arc.Radius : arc.Radius * (1 - Math.Cos(distance / arc.Radius));
      }
      else if (spiral != null)
      {
        // The host measures a spiral that ends straight from its end
        bool fromEnd = !IsStraight(spiral.RadiusIn) && IsStraight(spiral.RadiusOut);
        double tangentAngle;
        Point3D local = new Point3D(0, 0, 0);
        // Measured from the end, the distance is turned into the distance left to the spiral's
        // end.
        Spiral.PositionOnSpiral(horizontal.CurveProperties, spiral.SubType, spiral.RadiusIn, spiral.RadiusOut, spiral.Length, fromEnd ? spiral.Length - distance : distance, out tangentAngle, ref local);
        if (fromEnd)
        {
          double endSin = Math.Sin(element.EndAzimuth), endCos = Math.Cos(element.EndAzimuth);
          // The local position is laid out backwards from the end point along the end azimuth.
          return new Point3D(element.EndPoint.X - local.X * endSin + side * local.Y * endCos, element.EndPoint.Y - local.X * endCos - side * local.Y * endSin, 0);
        }
        along = local.X;
        across = local.Y;
      }
      // Z is 0 here; heights are added separately from the profile.
      return new Point3D(element.StartPoint.X + along * sin + side * across * cos, element.StartPoint.Y + along * cos - side * across * sin, 0);
    }

    private static bool IsStraight(double radius)
    {
      // An infinite, NaN or zero radius counts as a straight end.
      return double.IsInfinity(radius) || double.IsNaN(radius) || radius == 0;
    }

    /// <summary>
    /// Elevations along a vertical alignment: grade lines between its points, parabolic curves about the
    /// points that have one (a circular curve as the parabola of the same length).
    /// </summary>
    private class Profile
    {
      // Station, elevation, length in, length out
      private readonly List<double[]> points = new List<double[]>();

      internal Profile(VerticalAlignment vertical)
      {
        // The first point is the beginning of the profile, with no curve lengths. Each vertical
        // point follows, with parabola lengths when it has them.
        points.Add(new[] { vertical.BeginningStation, vertical.BeginningElevation, 0, 0 });
        foreach (VerticalPoint point in vertical.Segments)
        {
          VerticalParabolicCurve parabola = point as VerticalParabolicCurve;
          points.Add(new[] { point.Distance, point.VerticalPointElevation, parabola == null ? 0 : parabola.LengthIn, parabola == null ? 0 : parabola.LengthOut });
        }
        for (int i = 1; i + 1 < points.Count; i++)
        {
          VerticalCircularCurve circle = vertical.Segments[i - 1] as VerticalCircularCurve;
          if (circle != null)
          {
            // A circular curve becomes a symmetric parabola with R·|g2−g1|/2 on each side.
            // Example: R = 1000 with grades 0.02 and −0.01 gives 15 per side. The first and last
            // points are skipped because they lack a grade on one side.
            points[i][2] = points[i][3] = circle.Radius * Math.Abs(Grade(i + 1) - Grade(i)) / 2;
          }
        }
      }

      private double Grade(int i)
      {
        double run = points[i][0] - points[i - 1][0];
        // Two points at the same station give grade 0, which avoids dividing by zero.
        return run == 0 ? 0 : (points[i][1] - points[i - 1][1]) / run;
      }

      internal double Elevation(double station)
      {
        for (int i = 1; i + 1 < points.Count; i++)
        {
          double[] p = points[i];
          // Only inner points with curves match, and the station must lie strictly inside the
          // curve.
          if (station > p[0] - p[2] && station < p[0] + p[3])
          {
            double g1 = Grade(i), g2 = Grade(i + 1);
            // This is the curve's offset from the grade lines at the point of intersection.
            // Example: 15 and 15 with grades 0.02 and −0.01 gives −0.1125.
            double rise = p[2] * p[3] * (g2 - g1) / (2 * (p[2] + p[3]));
            if (station <= p[0])
            {
              double x = station - p[0] + p[2];
              // x runs from the curve's start, where the elevation on the incoming grade is p[1] −
              // g1·L1.
              return p[1] - g1 * p[2] + g1 * x + rise * x * x / (p[2] * p[2]);
            }
            double u = p[0] + p[3] - station;
            // u runs back from the curve's end, along the outgoing grade.
            return p[1] + g2 * p[3] - g2 * u + rise * u * u / (p[3] * p[3]);
          }
        }
        // Outside the curves, the grade of the segment that contains the station is used. Before
        // the first point and after the last one, the nearest grade is extended.
        int j = 1;
        while (j + 1 < points.Count && station > points[j][0])
        {
          j++;
        }
        if (points.Count == 1)
        {
          // A profile with no vertical points has a constant elevation.
          return points[0][1];
        }
        return points[j - 1][1] + Grade(j) * (station - points[j - 1][0]);
      }

      // Stations where the heights stop being linear: the points, and along the curves every CurveStep at most
      internal List<double> Breaks()
      {
        List<double> stations = new List<double>();
        foreach (double[] p in points)
        {
          // Each point adds its own station. A point with a curve also adds evenly spaced stations
          // from the curve's start to its end, both included, at most CurveStep apart; for
          // example, 15 + 15 gives 6 steps of 5.
          int steps = (int)Math.Ceiling((p[2] + p[3]) / CurveStep);
          stations.Add(p[0]);
          for (int k = 0; k <= steps && steps > 0; k++)
          {
            stations.Add(p[0] - p[2] + (p[2] + p[3]) * k / steps);
          }
        }
        return stations.Distinct().OrderBy(s => s).ToList();
      }
    }

    #endregion
  }
}
