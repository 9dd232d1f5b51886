using SVxConverter.NFF.Utils;
using System;
using System.IO;

namespace SVxConverter.NFF.Types
{
  // -------------------------------------------------------------------------------
  //                                 NFFConstants
  // -------------------------------------------------------------------------------
  public static class NFFConstants
  {
    // -------------------------------------------------------------------------------

    // -------------------------------------------------------------------------------
    // See actual initialisation for defaults - these settings provide a very good 
    // indication of the currenttly used formats

    // Surfaces
    public const float kNFFNullCrossSlopeValue = 1.0E38f;

    // Settings keys
    public const string rkNFFSurfaceGridSize = "NFFSurfaceGridSize";
    public const string rkNFFLineworkGridSize = "NFFLineworkGridSize";
    public const string rkNFFMaxSVLLineworkArcRadius = "NFFMaxSVLLineworkArcRadius";
    public const string rkNFFSVLArcDecompositionTolerance = "NFFSVLArcDecompositionTolerance";

    // Paged file defaults/limits
    public const int kNFFMinSurfaceGridSize = 25;
    public const int kNFFMinLineworkGridSize = 25;
    public const int kNFFDefaultDefaultGridSize = 100;
    public const int kNFFDefaultSurfaceGridSize = 50;
    public const int kNFFDefaultLineworkGridSize = 100;
    /// <summary>
    /// Static rather than const so Init can replace it; anything read before Init sees the default
    /// 50.
    /// </summary>
    public static int kNFFSurfaceGridSize = kNFFDefaultSurfaceGridSize;   // Gets to set in Init() method
    public static int kNFFLineworkGridSize = kNFFDefaultLineworkGridSize; // Gets to set in Init() method
    /// <summary>
    /// A const, so Init's cap of 100 on kNFFLineworkGridSize does not apply to it.
    /// </summary>
    public const int kNFFSiteMapLineworkGridSize = 65000;                 // LW Grid Size used to contain the site map maps
    public const int kNFFMaxSurfaceGridCellEntryCount = 65500;            // The max number of surfaces that can be written into 
    // a single paged file grid cell. This must be left some
    // legroom below the 65536 number due to the way the grids
    // work altogetherwith the internal structure of the indexing
    // and loading engine.
    public const int kNFFNullEdgeIndex = 65535;

    /// <summary>
    /// Edges run clockwise from top (0) to left (3), so (edge + 2) % 4 gives the opposite edge.
    /// </summary>
    public const int kNFFGridTopEdge = 0;
    public const int kNFFGridRightEdge = 1;
    public const int kNFFGridBottomEdge = 2;
    public const int kNFFGridLeftEdge = 3;

    // File type and version identification
    public const string kNFFSurfaceFileMajicNumber = "TRMSRFCE";
    /// <summary>
    /// Each magic string is exactly kTNFFMagicNumberArraySize (8) characters; InitFromMagicNumber
    /// rejects longer ones.
    /// </summary>
    public const string kNFFLineworkFileMajicNumber = "TRMLINES";
    public const string kNFFIndexFileMajicNumber = "TRMINDEX";

    public const string kNFFIndexFileName = "Index.tdx";            // Not used at present - prev when index stored as seperate file
    public const string kNFFIndexStorageName = "Header";
    public const string kNFFVersionStorageName = "Version";         // In the documnet index

    // File name extensions
    public const string kNFFPagedSurfaceFileExtension = ".SVD";
    public const string kNFFPagedLineworkFileExtension = ".SVL";
    public const string kNFFLineworkFileExtension = ".LWK";
    public const string kNFFSurfaceFileExtension = ".TSF";

    public const bool kNFFOutputEnabled = true;

    // Storage and stream names for compound documnet structure of the PagedGrid...
    // storage combined index/paginated surface/linework files.
    public const string kNFFCompoundDocumentIndexStream = "Index";
    public const string kNFF3DLinesGridCellName = "3d-all";

    // Data overlay colours for TIN boundaries
    public const NFFUtils.NFFColours kNFFTINBoundaryColour = NFFUtils.NFFColours.DarkGrey;
    public const NFFUtils.NFFColours kNFFRoadAlignmentColour = NFFUtils.NFFColours.Black;

    // Extra info flags for linear guide lines...
    public const int kNFFGuidanceIDHasStationing = 1;
    /// <summary>
    /// Single bits, combined with OR: stationing plus elevation is 1 | 4 = 5.
    /// </summary>
    public const int kNFFGuidanceIDHasStationRange = 2;
    public const int kNFFGuidanceIDHasElevation = 4;
    public const int kNFFGuidanceIDHasCrossSlope = 8;

    // Flag markers for missing attributes in element headers..
    public const byte kNFFElementHeaderHasElevation = 1;
    /// <summary>
    /// These four flags use the low four bits of a byte.
    /// </summary>
    public const byte kNFFElementHeaderHasStationing = 2;
    public const byte kNFFElementHeaderHasGuidanceID = 4;
    public const byte kNFFElementHeaderHasCrossSlope = 8;

    /// <summary>
    /// 16 to 128 use the upper four bits, so they never overlap the element header flags. Elevation
    /// plus height is 1 | 32 = 33.
    /// </summary>
    public const int kNFFHasCrossSlope = 16;
    public const int kNFFHasHeight = 32;
    public const int kNFFHasStationing = 64;
    public const int kNFFHasGuidanceID = 128;

    // Describes what is attached to the surface - read only property
    public const int kNFFSurfaceIsRoadCutSurface = 1;
    public const int kNFFSurfaceIsRoadFillSurface = 2;

    public const int kNFFPolygonElementIsFilled = 2;

    // Flags for the linework - read only properties
    public const int kNFFLineworkHasElevations = 1;
    public const int kNFFLineworkRepresentsAvoidanceZones = 2;

    // Arc decomposition controls
    public static double kNFFMaxSVLLineworkArcRadius = 500.0;        // Can be overridden from CFG file. Really means "Max radius circle to be decomposed"
    public static double kNFFSVLArcDecompositionTolerance = 0.25;    // Can be overridden from CFG file. Really means "Max error in arc radius % when decompisiing"
                                                                     // Configuration options have safeguard limits
                                                                     // Configuration options have safeguard limits
    public const int kNFFMinConfigurableArcDecompositionRadius = 100;

    // Smallest distance counted as different, and the area/length treated as zero when clipping
    public const double kNFFArcFlatness = NFFGlobals.ZeroLineLength;
    public const double kNFFZeroAreaEpsilon = 1.0E-9;
    /// <summary>
    /// Init clamps with the literals 100, 200000, 0.001 and 10, not with these constants, so a
    /// change here has to be repeated there.
    /// </summary>
    public const int kNFFMaxConfigurableArcDecompositionRadius = 200000;
    public const double kNFFMinConfigurableArcDecompositionTolerance = 0.001;
    public const int kNFFMaxConfigurableArcDecompositionTolerance = 10;   // 10%

    // File version history:
    // 1.0      Initial Version
    // 1.1      NFF v6.9.3.6 - Added surface and Linework density to file partitioning header info
    // 1.2      NFF v6.9.3.6 - Added supprt for floating point data in elements, as well as
    //                         the height, stationing and guidance id flags.
    // 1.3      NFF v6.9.3.7 - Label height field added
    // 1.4      NFF v6.9.3.10 - Added support for cross slopes
    // 1.5      NFF v6.9.3.10 - Added scanned underground utility library element support
    // 1.6      NFF v6.9.3.18 - Added new object element type (to replace vertical guidance)
    public const TNFFFileVersions TNFFFirstRealFileVersion = TNFFFileVersions.nffVersion1_0;
    /// <summary>
    /// kNFFCurrentfileVersion equals this last real version.
    /// </summary>
    public const TNFFFileVersions TNFFLastRealFileVersion = TNFFFileVersions.nffVersion1_6;

    // -------------------------------------------------------------------------------

    // MagicNumberType constants
    public const int kTNFFMagicNumberArraySize = 8;

    /// <summary>
    /// Style bits combine with OR: bold italic is 2 | 8 = 10.
    /// </summary>
    public const byte kNFFtsUnderlined = 1;
    public const byte kNFFtsBold = 2;
    public const byte kNFFtsStrikeout = 4;
    public const byte kNFFtsItalic = 8;


    // -------------------------------------------------------------------------------
    // Decide what the default file format will be. Surface grids and Linework grids
    // cAN BE CHANGED INDEPENDENTLY
    // -------------------------------------------------------------------------------
    public const TNFFFileVersions kNFFCurrentfileVersion = TNFFFileVersions.nffVersion1_6;

    public static void Init(int surfaceGridSize, int lineworkGridSize, float maxSVLLineworkArcRadius, float arcDecompositionTolerance)
    {
      // Grid sizes are only capped at 100. A value of 250 becomes 100, while 10 passes through
      // unchanged, below kNFFMinSurfaceGridSize.
      kNFFSurfaceGridSize = Math.Min(100, surfaceGridSize);
      kNFFLineworkGridSize = Math.Min(100, lineworkGridSize);
      // Radius is clamped to 100..200000, so 50 becomes 100. Tolerance is clamped to 0.001..10, so
      // 25 becomes 10.
      kNFFMaxSVLLineworkArcRadius = Math.Min(200000.0, Math.Max(100.0, maxSVLLineworkArcRadius));
      kNFFSVLArcDecompositionTolerance = Math.Min(10.0, Math.Max(0.001, arcDecompositionTolerance));  // % of radius
    }

    /// <summary>
    /// Aliases give their target's text, so Drop53169 gives "V1.5". Every value above 1.6,
    /// including undefined, gives "*V1.X".
    /// </summary>
    public static string NFFFileVersionDesc(TNFFFileVersions version)
    {
      switch (version)
      {
        case TNFFFileVersions.nffVersion1_0:
          return "V1.0";
        case TNFFFileVersions.nffVersion1_1:
          return "V1.1";
        case TNFFFileVersions.nffVersion1_2:
          return "V1.2";
        case TNFFFileVersions.nffVersion1_3:
          return "V1.3";
        case TNFFFileVersions.nffVersion1_4:
          return "V1.4";
        case TNFFFileVersions.nffVersion1_5:
          return "V1.5";
        case TNFFFileVersions.nffVersion1_6:
          return "V1.6";
        default:
          return "*V1.X";
      }
    }
  }

  // -------------------------------------------------------------------------------
  public struct TNFFAbsolute2dIntegerCoordinate   // Absolute 2d (no Z) coordinate
  {
    /// <summary>
    /// Mutable struct: Origin is a field in the headers, so Origin.LoadFromStream updates the
    /// header in place. Behind a property it would fill a copy and the values read would be lost.
    /// </summary>
    public int X, Y;

    /// <summary>
    /// X is written before Y; LoadFromStream reads in the same order.
    /// </summary>
    internal void SaveToStream(Stream stream)
    {
      TTMLib.StreamHelper.WriteIntegerToStream(stream, X);
      TTMLib.StreamHelper.WriteIntegerToStream(stream, Y);
    }

    internal void LoadFromStream(Stream stream)
    {
      X = TTMLib.StreamHelper.ReadIntegerFromStream(stream);
      Y = TTMLib.StreamHelper.ReadIntegerFromStream(stream);
    }
  }

  // -------------------------------------------------------------------------------
  public class TNFFAbsolute2dRealCoordinate
  {
    public double X, Y;
  }

  // -------------------------------------------------------------------------------
  public class TNFFDirectoryStreamHeader
  {
    /// <summary>
    /// readonly fixes only the reference; InitFromMagicNumber and LoadFromStream still change its
    /// bytes.
    /// </summary>
    public readonly TNFFMagicNumberType MajicNumber = new TNFFMagicNumberType();

    internal virtual void SaveToStream(Stream stream)
    {
      MajicNumber.SaveToStream(stream);
    }

    internal virtual void LoadFromStream(Stream stream)
    {
      MajicNumber.LoadFromStream(stream);
    }
  }

  // -------------------------------------------------------------------------------
  public class TNFFFileHeader : TNFFDirectoryStreamHeader
  {
    public byte MajorVer, MinorVer;

    internal override void SaveToStream(Stream stream)
    {
      // Magic bytes, then major, then minor. Each subclass appends its fields after the base call,
      // so statement order in these overrides is the stream layout.
      base.SaveToStream(stream);
      TTMLib.StreamHelper.WriteByteToStream(stream, MajorVer);
      TTMLib.StreamHelper.WriteByteToStream(stream, MinorVer);
    }

    internal override void LoadFromStream(Stream stream)
    {
      base.LoadFromStream(stream);
      MajorVer = TTMLib.StreamHelper.ReadByteFromStream(stream);
      MinorVer = TTMLib.StreamHelper.ReadByteFromStream(stream);
    }
  }

  // -------------------------------------------------------------------------------
  public class TNFFIndexFileHeader : TNFFFileHeader
  {
    public TNFFAbsolute2dIntegerCoordinate Origin;
    /// <summary>
    /// A 16-bit word, so the square size cannot exceed 65535.
    /// </summary>
    public ushort GridSquareSize;

    internal override void SaveToStream(Stream stream)
    {
      base.SaveToStream(stream);
      Origin.SaveToStream(stream);
      TTMLib.StreamHelper.WriteWordToStream(stream, GridSquareSize);
    }

    internal override void LoadFromStream(Stream stream)
    {
      base.LoadFromStream(stream);
      Origin.LoadFromStream(stream);
      GridSquareSize = TTMLib.StreamHelper.ReadWordFromStream(stream);
    }
  }

  // -------------------------------------------------------------------------------
  public class TNFFLineworkGridFileHeader : TNFFFileHeader
  {
    public TNFFAbsolute2dIntegerCoordinate Origin;

    internal override void SaveToStream(Stream stream)
    {
      base.SaveToStream(stream);
      Origin.SaveToStream(stream);
    }

    internal override void LoadFromStream(Stream stream)
    {
      base.LoadFromStream(stream);
      Origin.LoadFromStream(stream);
    }
  }

  // -------------------------------------------------------------------------------
  public class TNFFMagicNumberType
  {
    /// <summary>
    /// Always eight bytes; shorter magic strings are padded with zero bytes.
    /// </summary>
    private byte[] FBytes = new byte[NFFConstants.kTNFFMagicNumberArraySize];

    internal void SaveToStream(Stream stream)
    {
      TTMLib.StreamHelper.WriteBytesToStream(stream, FBytes, 0, FBytes.Length);
    }

    internal void LoadFromStream(Stream stream)
    {
      TTMLib.StreamHelper.ReadBytesFromStream(stream, FBytes, 0, FBytes.Length);
    }

    public void InitFromMagicNumber(string magicNumber)
    {
      // This counts characters, not UTF-8 bytes. A non-ASCII string can pass and still encode to
      // more than 8 bytes, and then CopyTo throws ArgumentException.
      if (magicNumber.Length > FBytes.Length)
      {
        throw new ArgumentOutOfRangeException("MagicNumber", "magicNumber param must contain at most 8 characters");
      }

      // A fresh zeroed array drops bytes left by a longer earlier value: "NDIR" becomes four
      // letters and four zero bytes.
      FBytes = new byte[FBytes.Length]; System.Text.Encoding.UTF8.GetBytes(magicNumber).CopyTo(FBytes, 0);
    }

    public override string ToString()
    {
      return System.Text.Encoding.UTF8.GetString(FBytes, 0, FBytes.Length).TrimEnd('\0');
    }
  }

  // -------------------------------------------------------------------------------
  public struct TNFFSurfaceEdge
  {
    /// <summary>
    /// Four 16-bit words, written and read in declaration order.
    /// </summary>
    public ushort StartVertex, EndVertex, LeftFace, RightFace;

    internal void SaveToStream(Stream stream)
    {
      TTMLib.StreamHelper.WriteWordToStream(stream, StartVertex);
      TTMLib.StreamHelper.WriteWordToStream(stream, EndVertex);
      TTMLib.StreamHelper.WriteWordToStream(stream, LeftFace);
      TTMLib.StreamHelper.WriteWordToStream(stream, RightFace);
    }

    internal void LoadFromStream(Stream stream)
    {
      StartVertex = TTMLib.StreamHelper.ReadWordFromStream(stream);
      EndVertex = TTMLib.StreamHelper.ReadWordFromStream(stream);
      LeftFace = TTMLib.StreamHelper.ReadWordFromStream(stream);
      RightFace = TTMLib.StreamHelper.ReadWordFromStream(stream);
    }
  }

  // -------------------------------------------------------------------------------
  public class TNFFSurfaceGridFileHeader : TNFFFileHeader
  {
    public ushort SurfaceID;
    public ushort NVertices;
    public ushort NEdges;
    public ushort NTriangles;
    /// <summary>
    /// Nine words. Both loops use Length, so resizing the array changes the stream layout.
    /// </summary>
    public ushort[] NBoundaryTris = new ushort[9];
    public TNFFAbsolute2dIntegerCoordinate Origin;

    internal override void SaveToStream(Stream stream)
    {
      base.SaveToStream(stream);
      TTMLib.StreamHelper.WriteWordToStream(stream, SurfaceID);
      TTMLib.StreamHelper.WriteWordToStream(stream, NVertices);
      TTMLib.StreamHelper.WriteWordToStream(stream, NEdges);
      TTMLib.StreamHelper.WriteWordToStream(stream, NTriangles);
      for (int i = 0; i < NBoundaryTris.Length; i++)
        TTMLib.StreamHelper.WriteWordToStream(stream, NBoundaryTris[i]);
      Origin.SaveToStream(stream);
    }

    internal override void LoadFromStream(Stream stream)
    {
      base.LoadFromStream(stream);
      SurfaceID = TTMLib.StreamHelper.ReadWordFromStream(stream);
      NVertices = TTMLib.StreamHelper.ReadWordFromStream(stream);
      NEdges = TTMLib.StreamHelper.ReadWordFromStream(stream);
      NTriangles = TTMLib.StreamHelper.ReadWordFromStream(stream);
      for (int i = 0; i < NBoundaryTris.Length; i++)
        NBoundaryTris[i] = TTMLib.StreamHelper.ReadWordFromStream(stream);
      Origin.LoadFromStream(stream);
    }
  }

  // -------------------------------------------------------------------------------
  public class TNFFSurfaceTriangle
  {
    /// <summary>
    /// Six 16-bit words per triangle, in index order.
    /// </summary>
    public ushort[] Edge = new ushort[6];

    public void SaveToStream(Stream stream)
    {
      for (int i = 0; i < Edge.Length; i++)
        TTMLib.StreamHelper.WriteWordToStream(stream, Edge[i]);
    }

    public void LoadFromStream(Stream stream)
    {
      for (int i = 0; i < Edge.Length; i++)
        Edge[i] = TTMLib.StreamHelper.ReadWordFromStream(stream);
    }
  }
}
