using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SVxConverter.NFF.Linework;
using SVxConverter.NFF.Types;
using SVxConverter.NFF.Utils;
using SVxConverter.NFF.XML;

namespace SVxConverter.NFF
{
	/// <summary>
	///   Base class from which all NFF files are derived.
	///   <para>  Implements functionality which is common amongst the different types of NFF files.
	///               The descendents implement anything which is different between the different file types.
	///   </para>
	/// </summary>
	public class TNFFFile
	{
	  /// <summary>
	  ///   Delegate type for use with 'CreateFileStreamFunc'.
	  /// </summary>
	  /// <param name="AFileName">
	  ///   The file name for which to create a file stream.
	  /// </param>
	  /// <returns>
	  ///   Returns a file stream to which data can be written.
	  /// </returns>
	  public delegate Stream CreateFileStreamFunc(string AFileName);

	  /// <summary>
	  ///   Delegate type for use with 'OpenFileStreamFunc'.
	  /// </summary>
	  /// <param name="AFileName">
	  ///   The file name for which to open a file stream.
	  /// </param>
	  /// <param name="AReadOnly">
	  ///   Whether to open the file for reading only. Files opened in this way can
	  ///   only have data read from them.
	  /// </param>
	  /// <returns>
	  ///   Returns a file stream which can be read from if the <see cref="AReadOnly"/> parameter was true, else
	  ///   returns a file stream which can be read from and written to.
	  /// </returns>
	  public delegate Stream OpenFileStreamFunc(string AFileName, bool AReadOnly);

	  /// <summary>
	  ///   SaveInfo structure for holding information about the file to be saved.
	  /// </summary>
	  /// <remarks>
	  ///   Different platforms require different methods of accessing their file storage and also the formation of
	  ///   the information which is output to the file.
	  ///   For this reason the save information is encapsulated within this structure and appropriate information
	  ///   can be filled in the structure by the derived libraries/assemblies which have platform specific information
	  ///   and/or approaches to file access.
	  /// </remarks>
	  public struct SaveInfo
	  {
	    /// <summary>
	    ///   The delegate through which the save function can create a stream to which to output the file contents.
	    /// </summary>
	    public CreateFileStreamFunc createFileStreamFunc;

	    /// <summary>
	    ///   The user name currently logged in on the local device.
	    /// </summary>
	    public string LocalUserName;

	    /// <summary>
	    ///   The local computer name.
	    /// </summary>
	    public string LocalComputerName;

	    /// <summary>
	    ///   The registered company under which the software is being operated.
	    /// </summary>
	    public string RegisteredCompany;

	    /// <summary>
	    ///   The registered owner under which the software is being operated.
	    /// </summary>
	    public string RegisteredOwner;
	  }
	  /// <summary>
	  ///   The default size of the grid square.
	  /// </summary>
	  private const int DefaultGridSize = 3072;
	  /// <summary>
	  ///   The type of the NFF file.
	  /// </summary>
	  private TNFFFileType FNFFFileType;
	  /// <summary>
	  ///   The version of the NFF file, as established by file content.
	  /// </summary>
	  private TNFFFileVersions FFileVersion;
	  /// <summary>
	  ///   The collection of grids in which all elements of the NFF file are stored.
	  /// </summary>
	  private TNFFGridList FGrids;
	  /// <summary>
	  ///   The grid linework which is stored in this NFF file.
	  /// </summary>
	  private TNFF3DGridLineworkFile F3DLineworkGridFile;
	  /// <summary>
	  ///   The size of the grid cell.
	  /// </summary>
	  private int FGridSize;
	  /// <summary>
	  ///   The X coordinate of the grid origin.
	  /// </summary>
	  private int FGridOriginX;
	  /// <summary>
	  ///   The Y coordinate of the grid origin.
	  /// </summary>
	  private int FGridOriginY;
	  /// <summary>
	  ///   Indicates whether no content has yet been added to or loaded into the file.
	  /// </summary>
	  private bool FIsEmpty;
	  /// <summary>
	  ///   The data representing the flags byte distinct from its constituents.
	  /// </summary>
	  private byte FFlags;
	  /// <summary>
	  ///   The list of named surfaces (TINs) contained in this file.
	  /// </summary>
	  private TNFFSurfaceList FSurfaceList;
	  /// <summary>
	  ///   The list of reference surfaces (vertical OFFSETs) contained in this file.
	  /// </summary>
	  private TNFFVerticalOffsetList FReferenceSurfaceList;
	  /// <summary>
	  ///   The list of named alignments (guidance IDs) contained in this file.
	  /// </summary>
	  private TNFFNamedGuidanceIDList FNamedGuidanceIDList;
	  /// <summary>
	  ///   The list of guidance alignments contained in this file.
	  /// </summary>
	  private TNFFGuidableAlignmentEntityList FGuidanceAlignments;
	  /// <summary>
	  ///   The physical store onto which to persist the file
	  /// </summary>
	  private Stream FFileStorage;
	  /// <summary>
	  ///   List of streams appearing in the file
	  /// </summary>
	  private TNFFStreamInfoList FStreamList;
	  /// <summary>
	  ///   Record of whether the file's version is unsupported.
	  /// </summary>
	  private bool FUnsupportedFileVersion;
	  /// <summary>
	  ///   The error code.
	  /// </summary>
	  internal TNFFErrorStatus FErrorStatus;
	  /// <summary>
	  ///   The list of data islands residing in the file.
	  /// </summary>
	  private TNFFXMLDataIslandList FXMLDataIslands;
	  /// <summary>
	  ///   The list of data bits associated with the file as a Brimeto Gestalt data collection.
	  /// </summary>
	  private TNFFGestaltDataIsland FGestalt;
	  /// <summary>
	  ///   The list of related streams residing in the file.
	  /// </summary>
	  private TNFFRelatedStreamList FRelatedStreams;
	  /// <summary>
	  /// Set only by a successful LoadFromFile. DumpToText writes it as the first line when
	  /// present.
	  /// </summary>
	  private string FFileName;
	  /// <summary>
	  /// Backing fields of AvoidanceZoneType and AvoidanceZoneUndergroundServicesRadius. The TOC
	  /// holds them only for background files from nffVer300 on.
	  /// </summary>
	  internal TNFFAvoidanceZoneType FAvoidanceZoneType;
	  internal double FUndergroundServicesRadius;

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: SetAlignmentGridSquareSize
    /////
    ///// Parameters:
    /////   size - The value to which to set the grid square size.
    /////
    ///// Method Description:
    /////   A method allowing for setting the grid square size to that determined
    /////   by analysing the geometry of the guidance alignment. Any surfaces already
    /////   present are redistributed over the grid cells of the new size.
    /////
    /////////////////////////////////////////////////////////////////////////////////
	  internal void SetAlignmentGridSquareSize(int size)
    {
	    // The size is stored before the surfaces are rebuilt, since ReadTINs redistributes them
	    // over cells of the current FGridSize.
	    FGridSize = size;
	    do
	    {
	      // With no surfaces there is nothing to redistribute, and only the size changes.
	      if (FSurfaceList.Count <= 0)
	      {
	        break;
	      }
	      this.ReadTINs();
	    }
	    while (false);
	  }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: Grid
    /////
    ///// Parameters:
    /////   APointXCoord - The X coordinate of the location for which to obtain the grid.
    /////   APointYCoord - The Y coordinate of the location for which to obtain the grid.
    /////
    ///// Method Description:
    /////   This method locates and returns the grid the contains the boundaries and information
    /////   for the grid cell in which the specified location falls.
    /////
    /////////////////////////////////////////////////////////////////////////////////
	  internal TNFFGrid Grid(double APointXCoord, double APointYCoord)
	  {
      int APointXIndex, APointYIndex;
      this.Grid(APointXCoord, APointYCoord, out APointXIndex, out APointYIndex);
	    return FGrids.GridCells(APointXIndex, APointYIndex);
	  }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: Grid
    /////
    ///// Parameters:
    /////   APointXCoord - The X coordinate of the location for which to obtain the grid.
    /////   APointYCoord - The Y coordinate of the location for which to obtain the grid.
    /////   APointXIndex - The X coordinate of the containing grid cell. Returned.
    /////   APointYIndex - The Y coordinate of the containing grid cell. Returned.
    /////
    ///// Method Description:
    /////   This method returns the cell coordinates of the containing cell for the
    /////   specified location.
    /////
    /////////////////////////////////////////////////////////////////////////////////
    internal void Grid(double APointXCoord, double APointYCoord, out int APointXIndex, out int APointYIndex)
    {
	    // The cast truncates toward zero and the integer division truncates again, so negative
	    // offsets are stepped down one cell. Example with origin 0 and size 3072: X = 5000 gives
	    // cell 1, and X = -100 gives 0, then -1.
	    APointXIndex = (int) (APointXCoord - FGridOriginX)/FGridSize;
	    if ((APointXCoord - FGridOriginX) < 0)
	      --APointXIndex;
	    APointYIndex = (int) (APointYCoord - FGridOriginY)/FGridSize;
	    if (APointYCoord - FGridOriginY < 0)
	      --APointYIndex;
	  }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: GridCellRange
    /////
    ///// Parameters:
    /////   AMinXCoord - The minimum X coordinate of the location for which to obtain the grid range.
    /////   AMinYCoord - The minimum Y coordinate of the location for which to obtain the grid range.
    /////   AMaxXCoord - The maximum X coordinate of the location for which to obtain the grid range.
    /////   AMaxYCoord - The maximum Y coordinate of the location for which to obtain the grid range.
    /////   AMinXIndex - The returned minimum X coordinate of the containing grid cell.
    /////   AMinYIndex - The returned minimum Y coordinate of the containing grid cell.
    /////   AMaxXIndex - The returned maximum X coordinate of the containing grid cell.
    /////   AMaxYIndex - The returned maximum Y coordinate of the containing grid cell.
    /////
    ///// Method Description:
    /////   This method returns the containing cell coordinate ranges for a range of points
    /////   in the ground coordinate system.
    /////
    /////////////////////////////////////////////////////////////////////////////////
    internal void GridCellRange(double AMinXCoord, double AMinYCoord, double AMaxXCoord, double AMaxYCoord, out int AMinXIndex, out int AMinYIndex, out int AMaxXIndex, out int AMaxYIndex)
    {
      // Each corner is mapped on its own. The index ranges are inclusive at both ends.
      this.Grid(AMinXCoord, AMinYCoord, out AMinXIndex, out AMinYIndex);
      this.Grid(AMaxXCoord, AMaxYCoord, out AMaxXIndex, out AMaxYIndex);
	  }
    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: AddTIN
    /////
    ///// Parameters:
    /////   NewTTM - TIN model to be added
    /////   SurfaceName - Name of the surface you want to create. If a surface of this name already exists
    /////                 nothing is added.
    ///// Returns:
    /////   True on success
    ///// Method Description:
    /////   This is one of the most important functions. It receives a TIN model and it decomposes it into grid cells.
    /////   The edges of the model become the boundary of the new surface.
    /////
    /////////////////////////////////////////////////////////////////////////////////
    public bool AddTIN(TTMLib.TBrimetoTINModel NewTTM, string SurfaceName)
    {
      int MinXIndex, MinYIndex, MaxXIndex;
      int StartXIndex, MaxYIndex, SurfaceIndex;
      TNFFSurface Surface;
      double MinXCoord, MinYCoord, MaxXCoord, MaxYCoord;
      TTMLib.TriStore.TTriVertex triangleVtx;
      TTMLib.TriStore.TTriVertex nextTriangleVtx;
      TNFFLineworkLineEntity BoundaryLine;
      TNFFGrid gridCell;
      TTMLib.TTTMTriangle currentTriangle;

      // A null model or an existing surface name adds nothing and returns false.
      if (NewTTM == null)
        return false;

      Surface = FSurfaceList.Locate(SurfaceName);
      if (Surface != null)
        return false;

      // From here on the file counts as having content, even if the model has no triangles.
      this.FIsEmpty = false;

      FSurfaceList.Add(TNFFSurface.Create(this, SurfaceName));
      // An ID of -1 means none was assigned, so the surface's position in the list is used instead
      // and stored back. The resulting index tags every triangle added below.
      SurfaceIndex = FSurfaceList.Last.ID;
      if (SurfaceIndex == -1)
      {
        SurfaceIndex = FSurfaceList.Count - 1;
        FSurfaceList.Last.ID = SurfaceIndex;
      }

      for (int i = 0; i < NewTTM.Triangles.Count; i++)
      {
        // Triangles must be TTTMTriangle; the as cast gives null for any other type.
        currentTriangle = NewTTM.Triangles[i] as TTMLib.TTTMTriangle;
        for (int j = 0; j < 3; j = j + 1)
        {
          // An edge with no neighbouring triangle lies on the outside of the model. It becomes a
          // boundary line from vertex j to vertex j+1, in the boundary colour.
          if(currentTriangle.GetNeighbor(j) == null)
          {
            triangleVtx = currentTriangle.GetVertex(j);
            nextTriangleVtx = currentTriangle.GetVertex((j + 1) % 3);
            BoundaryLine = TNFFLineworkLineEntity.Create((int)NFFConstants.kNFFTINBoundaryColour, triangleVtx.X, triangleVtx.Y, triangleVtx.Z, nextTriangleVtx.X, nextTriangleVtx.Y, nextTriangleVtx.Z);
            FSurfaceList.Last.Boundary.Entities.Add(BoundaryLine);
          }
        }
        
        currentTriangle.GetExtents(out MinXCoord, out MinYCoord, out MaxXCoord, out MaxYCoord);
        // The triangle's plan extents are widened by TNFF_600_0_FEET on every side, so nearby
        // cells are also offered the triangle. Each cell then decides with IncludesTriangle, so
        // one triangle can sit in several cells.
        GridCellRange(MinXCoord - TNFFGlobalConstants.TNFF_600_0_FEET, MinYCoord - TNFFGlobalConstants.TNFF_600_0_FEET, MaxXCoord + TNFFGlobalConstants.TNFF_600_0_FEET, MaxYCoord + TNFFGlobalConstants.TNFF_600_0_FEET, out MinXIndex, out MinYIndex, out MaxXIndex, out MaxYIndex);
        StartXIndex = MinXIndex;
        while (!(StartXIndex > MaxXIndex))
        {
          for (int d = MinYIndex; d <= MaxYIndex; d++)
          {
            gridCell = FGrids.GridCells(StartXIndex, d);

            if (gridCell.IncludesTriangle(currentTriangle) == true)
              gridCell.AddTriangle(currentTriangle, SurfaceIndex);
          }

          StartXIndex = StartXIndex + 1;
        }
      }
      // Surface models are built once, after all triangles are distributed.
      FGrids.ConstructSurfaceTTMs();
      return true;
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: SetTTMExtents
    /////
    ///// Parameters:
    /////   AModel - The TIN model whose extents are to be included.
    /////   AMinX, AMinY, AMaxX, AMaxY - The extents, widened to include the model.
    /////
    ///// Method Description:
    /////   This function widens the given plan extents so that they include the
    /////   vertices of the given TIN model.
    ///// 
    /////////////////////////////////////////////////////////////////////////////////
	  private void SetTTMExtents(TTMLib.TBrimetoTINModel AModel, ref double AMinX, ref double AMinY, ref double AMaxX, ref double AMaxY)
	  {
	    double localMinX;
	    double localMinY;
	    double localMinZ;
	    double localMaxX;
	    double localMaxY;
	    double localMaxZ;

      TTMLib.TriStore.TTriVertices VertexData = AModel.Vertices;
      VertexData.GetLimits(out localMinX, out localMinY, out localMinZ, out localMaxX, out localMaxY, out localMaxZ);

	    // Only widens the extents, never narrows them. Callers start from double.MaxValue and
	    // double.MinValue so the first model sets them.
	    if (AMinX > localMinX)
	      AMinX = localMinX;
	    if (AMaxX < localMaxX)
	      AMaxX = localMaxX;
	    if (AMinY > localMinY)
	      AMinY = localMinY;
	    if (AMaxY < localMaxY)
	      AMaxY = localMaxY;
	  }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: ConvertSurfaceToTTM
    /////
    ///// Parameters:
    /////   Grids - Grid
    /////   Surface - Surface you want to convert to TTM
    /////   TTM - Surface Traingulation
    /////     
    ///// Method Description:
    /////   This is another important function since it converts a grid cell file, to a true shape model.
    /////   This method probably should be moved from the root class as it deals with Grids and also surfaces, but neevertheless
    /////   it can be useful for Any type of file, detail or background.
    /////
    ///////////////////////////////////////////////////////////////////////////////////
    public void ConvertSurfaceToTTM(TNFFGridList Grids, TNFFSurface Surface, TTMLib.TBrimetoTINModel TTM)
	  {
      // Two passes. The first gathers the plan extents and triangle count of every cell model for
      // this surface to size the point search, allowing three points per triangle. The second adds
      // the triangles.
      double MinX, MinY, MaxX, MaxY;
      int i, j;
      int CurrentTTMCount = 0;
      TTMLib.TBrimetoTINModel CurrentTTM = null;
      TTMLib.TriStore.TTriangle CurrentTriangle;

      MinX = double.MaxValue;
      MinY = double.MaxValue;
      MaxX = double.MinValue;
      MaxY = double.MinValue;

      for (i = 0; i < Grids.Count; i = i + 1)
      {
        for (j = 0; j < Grids[i].SurfaceFileCount; j = j + 1)
        {
          // A cell model belongs to the surface when its SurfaceIndex equals the surface ID.
          if (Grids[i].GetSurfaceFile(j).SurfaceIndex == Surface.ID)
          {
            CurrentTTM = Grids[i].GetSurfaceFile(j).TTM;
            CurrentTTMCount += CurrentTTM.Triangles.Count;
            this.SetTTMExtents(CurrentTTM, ref MinX, ref MinY, ref MaxX, ref MaxY);
          }
        }
      }
      TTM.Vertices.InitPointSearch(MinX, MinY, MaxX, MaxY, 3 * CurrentTTMCount);

      for (i = 0; i < Grids.Count; i = i + 1)
      {
        for (j = 0; j < Grids[i].SurfaceFileCount; j = j + 1)
        {
          if (Grids[i].GetSurfaceFile(j).SurfaceIndex == Surface.ID)
          {
            CurrentTTM = Grids[i].GetSurfaceFile(j).TTM;
            for (int k = 0; k < CurrentTTM.Triangles.Count; k = k + 1)
            {
              CurrentTriangle = CurrentTTM.Triangles[k];
              // Each vertex goes through AddPoint on the merged model, rather than reusing the
              // cell model's vertex objects.
              TTM.Triangles.AddTriangle(TTM.Vertices.AddPoint(CurrentTriangle.GetVertex(0).X, CurrentTriangle.GetVertex(0).Y, CurrentTriangle.GetVertex(0).Z), TTM.Vertices.AddPoint(CurrentTriangle.GetVertex(1).X, CurrentTriangle.GetVertex(1).Y, CurrentTriangle.GetVertex(1).Z), TTM.Vertices.AddPoint(CurrentTriangle.GetVertex(2).X, CurrentTriangle.GetVertex(2).Y, CurrentTriangle.GetVertex(2).Z));
            }
          }
        }
      }

      // AddTIN places a triangle in every cell that includes it, so the merged model holds
      // repeats. Links are built first, then duplicates are removed, then sizes are set.
      TTM.BuildTriangleLinks();
      TTM.RemoveDuplicateTriangles();
      TTM.SetUpSizes();
	    return;
	  }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: ReadTINs
    /////
    ///// Parameters:
    /////   
    /////
    ///// Method Description:
    /////   Rebuilds the surfaces of the file. Each surface is converted from its grid cells
    /////   to a TIN model, which is then added again to a fresh set of grids using the
    /////   current grid size. The boundary, flags, ID and reference surface of each surface
    /////   are carried over.
    /////
    /////////////////////////////////////////////////////////////////////////////////
    internal void ReadTINs()
	  {
      // The old lists are set aside before AddTIN runs, because AddTIN writes into FSurfaceList
      // and FGrids.
      TNFFSurfaceList OldSurfaceList = FSurfaceList;
      FSurfaceList = TNFFSurfaceList.Create(this);

      TNFFGridList OldGrids = FGrids;
      FGrids = TNFFGridList.Create(this);

      for (int i = 0; i < OldSurfaceList.Count; i = i + 1)
      {
        TTMLib.TBrimetoTINModel NewTTM = TTMLib.TBrimetoTINModel.Create();
        this.ConvertSurfaceToTTM(OldGrids, OldSurfaceList[i], NewTTM);
        // AddTIN builds a new boundary from the model's outer edges. That boundary is then
        // replaced by the old one, and the flags, ID and reference surface ID are carried over.
        this.AddTIN(NewTTM, OldSurfaceList[i].Name);
        FSurfaceList.Last.Boundary = OldSurfaceList[i].Boundary;
        FSurfaceList.Last.Flags = OldSurfaceList[i].Flags;
        FSurfaceList.Last.ID = OldSurfaceList[i].ID;
        FSurfaceList.Last.ReferenceSurfaceID = OldSurfaceList[i].ReferenceSurfaceID;
        // The old surface drops its boundary, so the boundary has a single owner: the new surface.
        OldSurfaceList[i].Boundary = null;
      }
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: SaveTOCToFile
    /////
    ///// Parameters:
    /////   AStream - The stream to which to write the content.
    /////
    ///// Method Description:
    /////   Write file table of contents (TOC)
    /////
    /////////////////////////////////////////////////////////////////////////////////
	  internal void SaveTOCToFile(Stream AStream)
    {
      // TOC layout: first the header with magic number, grid origin, grid square size and version.
      // Background files after nffVer1_005 add a flags byte, and background files from nffVer300
      // add the avoidance zone type byte and radius double. Other file types add the surface and
      // reference surface lists, and every file ends with the named guidance IDs. LoadTOCFromFile
      // reads the same order under the same conditions.
      TNFFIndexFileHeader LHeader = new TNFFIndexFileHeader();

      LHeader.MajicNumber.InitFromMagicNumber(TNFFGlobalConstants.TNFF_MAGIC_NUM);
      LHeader.Origin.X = FGridOriginX;
      LHeader.Origin.Y = FGridOriginY;
      // The grid size is stored as a 16-bit word, so it must not exceed 65535; the default 3072
      // fits.
      LHeader.GridSquareSize = (ushort) (FGridSize);

      NFFUtils.AssignMajorMinorVersionNumbersFromFileVersion(FFileVersion, out LHeader.MajorVer, out LHeader.MinorVer);

      LHeader.SaveToStream(AStream);

      if (FFileVersion > TNFFFileVersions.nffVer1_005)
      {
        if (FNFFFileType == TNFFFileType.background)
        {
          // Bits are only ever added to FFlags here, never cleared, so a flag set for one save
          // remains for later ones.
          if (F3DLineworkGridFile.Entities != null && F3DLineworkGridFile.Entities.Count > 0)
          {
            FFlags = (byte)(FFlags | NFFConstants.kNFFLineworkHasElevations);
          }
          if (FFileVersion > TNFFFileVersions.nffVer2_000)
          {
            // The avoidance zone bit is set only after nffVer2_000, and only for
            // TNFFAvoidanceZoneFile instances.
            if (this is TNFFAvoidanceZoneFile)
            {
              FFlags = (byte)(FFlags | NFFConstants.kNFFLineworkRepresentsAvoidanceZones);
            }
          }
          TTMLib.StreamHelper.WriteByteToStream(AStream, this.FFlags);
        }
      }

      if (FFileVersion >= TNFFFileVersions.nffVer300)
      {
        if (FNFFFileType == TNFFFileType.background)
        { 
          TTMLib.StreamHelper.WriteByteToStream(AStream, (byte)AvoidanceZoneType);
          TTMLib.StreamHelper.WriteDoubleToStream(AStream, AvoidanceZoneUndergroundServicesRadius);
        }
      }

      if (FNFFFileType != TNFFFileType.background)
      {
        FSurfaceList.SaveToStream(AStream);
        FReferenceSurfaceList.SaveToStream(AStream);
      }
      
      // Named guidance IDs are written for every file type.
      FNamedGuidanceIDList.SaveToStream(AStream);
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: LoadTOCFromFile
    /////
    ///// Parameters:
    /////   AStream - The stream from which to load the content.
    /////
    ///// Method Description:
    /////   Read table of contents (TOC)
    /////
    /////////////////////////////////////////////////////////////////////////////////
    internal bool LoadTOCFromFile(Stream AStream)
	  {
      // Returns false for a wrong magic number or a version that cannot be mapped. Only the
      // version failures set UnsupportedFileVersion.
      TNFFIndexFileHeader Header = new TNFFIndexFileHeader();

      Header.LoadFromStream(AStream);
	    
      if (Header.MajicNumber.ToString() != TNFFGlobalConstants.TNFF_MAGIC_NUM)
	      return false;
	    
      bool ValidVersion = NFFUtils.SetFileVersionFromMinorMajorVersionNumbers(Header.MajorVer, Header.MinorVer, out FFileVersion);
	    
      if (!ValidVersion)
	    {
	      this.FUnsupportedFileVersion = true;
	      return false;
	    }

      // A version that maps but is undefined is also treated as unsupported.
      if (FFileVersion == TNFFFileVersions.nffVerUndefined)
      {
        this.FUnsupportedFileVersion = true;
        return false;
      }
	    
      // Origin and grid size are taken only once the version is accepted.
      FGridOriginX = Header.Origin.X;
      FGridOriginY = Header.Origin.Y;
      this.FGridSize = Header.GridSquareSize;

      // These conditions must match those in SaveTOCToFile, or every later field is read from the
      // wrong place.
      if (FFileVersion > TNFFFileVersions.nffVer1_005)
        if (FNFFFileType == TNFFFileType.background)
          this.FFlags = TTMLib.StreamHelper.ReadByteFromStream(AStream);

      if (FFileVersion >= TNFFFileVersions.nffVer300)
      {
        if (FNFFFileType == TNFFFileType.background)
        {
          AvoidanceZoneType = (TNFFAvoidanceZoneType) TTMLib.StreamHelper.ReadByteFromStream(AStream);
          // Value throws InvalidOperationException if the read yields null; in LoadFromFile the
          // catch turns that into false.
          this.AvoidanceZoneUndergroundServicesRadius = TTMLib.StreamHelper.ReadDoubleFromStream(AStream).Value;
        }
      }

      if (FNFFFileType != TNFFFileType.background)
      {
        this.FSurfaceList.LoadFromStream(AStream);
        this.FReferenceSurfaceList.LoadFromStream(AStream);
      }

      // Named guidance IDs are read for every file type except detail files before nffVer2_000.
      if (FNFFFileType != TNFFFileType.detail || FFileVersion >= TNFFFileVersions.nffVer2_000)
        this.FNamedGuidanceIDList.LoadFromStream(AStream);
	    return true;
	  }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: SaveIndexSectionToCompoundDoc
    /////
    ///// Parameters:
    /////
    ///// Method Description:
    /////   Writes the index section stream, holding the table of contents, to the file
    /////   and records it in the stream list.
    /////
    /////////////////////////////////////////////////////////////////////////////////
    internal void SaveIndexSectionToCompoundDoc()
    {
      // Every section is appended to the single storage stream. Its offset is the stream length
      // before writing and its length is the growth after, so all writes must happen at the end of
      // the stream.
      Stream LStream = null;
      LStream = FFileStorage;

      FStreamList.Add(TNFFStreamInfo.Create(TNFFGlobalConstants.TNFF_DATA_INDEX_SECTION_NAME, (int)LStream.Length, 0));

      this.SaveTOCToFile(LStream);

      // Offsets and lengths are cast to int, so the file must stay below 2^31 bytes.
      FStreamList.Last.Length = (int)LStream.Length - FStreamList.Last.Offset;
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: ReadDataIslandsFromCompoundDocument
    /////
    ///// Parameters:
    /////
    ///// Method Description:
    /////   Read the DataIslands (XML Format) from consecutively numbered streams
    /////   until no further stream is found.
    /////
    ///////////////////////////////////////////////////////////////////////////////////
    internal void ReadDataIslandsFromCompoundDocument()
    {
      // Stream names are the XML stream prefix plus a four-digit index counting up from 0000.
      // Reading stops at the first index missing from the stream list, so islands after a gap are
      // not read. Clearing first also drops the gestalt island added by the constructor; callers
      // locate it again afterwards.
      Stream LStream = null;
      TNFFStreamInfo LStreamInfo;
      string LStreamName;
      int i = 0;

      FXMLDataIslands.Clear();

      do
      {
        LStream = null;
        LStreamName = String.Format(TNFFGlobalConstants.TNFF_XML_STREAM_NAME + "{0:D4}", i);

        if (FFileStorage != null)
        {
          LStreamInfo = FStreamList.Locate(LStreamName);
          if (LStreamInfo != null)
          {
            LStream = FFileStorage;
            // All named streams share the one storage stream, so the position is moved to each
            // one's offset before reading.
            LStream.Position = LStreamInfo.Offset;
          }
        }
        if (LStream != null)
        {
          // The island text is read as one wide string at the stream's offset.
          FXMLDataIslands.AddDataIsland(TTMLib.StreamHelper.ReadWideStringFromStream(LStream));    
        }
        i = i + 1;
      }
      while (LStream != null);
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: LoadStreamsFromFile
    /////
    ///// Parameters:
    /////
    ///// Method Description:
    /////   Reads the list of streams contained in the file, then locates the index
    /////   section and reads the table of contents from it.
    /////
    ///////////////////////////////////////////////////////////////////////////////////
    internal bool LoadStreamsFromFile()
    {
      // Returns false when no storage is open or the index section is not listed. Otherwise
      // returns the result of reading the TOC.
      TNFFStreamInfo IndexSectionStreamInfo;
      Stream LStream = null;

      if (FFileStorage == null)
      {
       return false;
      }

      LStream = FFileStorage;
      LStream.Seek(0, SeekOrigin.Begin);
      // The file starts with an integer giving the position of the stream table, which SaveToFile
      // patches in after all streams are written.
      LStream.Seek(TTMLib.StreamHelper.ReadIntegerFromStream(LStream), SeekOrigin.Begin);
      // The stream table is read before the TOC gives the file version, so a fixed version is
      // passed.
      FStreamList.LoadFromStream(TNFFFileVersions.nffVer1_005, LStream);

      IndexSectionStreamInfo = FStreamList.Locate(TNFFGlobalConstants.TNFF_DATA_INDEX_SECTION_NAME);
      
      if (IndexSectionStreamInfo == null)
      {
        return false;
      }

      LStream.Seek(IndexSectionStreamInfo.Offset, SeekOrigin.Begin);

      return LoadTOCFromFile(LStream);
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: SaveSystemIdentificationToFile
    /////
    ///// Parameters:
    /////
    ///// Method Description:
    /////   Writes the identification string of the writing system as a stream of the file.
    /////
    ///////////////////////////////////////////////////////////////////////////////////
    internal void SaveSystemIdentificationToFile()
    {
      // The identification string is the first stream, right after the leading integer.
      Stream LStream = FFileStorage;

      FStreamList.Add(TNFFStreamInfo.Create(TNFFGlobalConstants.TNFF_SYSTEM_IDENTIFICATION_STREAM_NAME, (int)LStream.Length, 0));
      TTMLib.StreamHelper.WriteWideStringToStream(LStream, TNFFFileSystemIdentificationStringMgr.Instance.SystemIdentificationString);

      FStreamList.Last.Length = (int)(LStream.Length - FStreamList.Last.Offset);
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: EnsurePolygonsClockwise
    /////
    ///// Parameters:
    /////
    ///// Method Description:
    /////   Ensures all polygon linework entities in the grid linework files are
    /////   oriented clockwise.
    /////
    ///////////////////////////////////////////////////////////////////////////////////
    internal void EnsurePolygonsClockwise()
    {
      // Only grid cell linework is reoriented. 3D linework, surface boundaries and guidance
      // alignments are left as they are.
      TNFFLineWorkEntity LEntity;

      for (int i = 0; i < FGrids.Count; i = i + 1)
      {
        for (int j = 0; j < FGrids[i].LineWorkGridFile.Entities.Count; j = j + 1)
        {
          LEntity = FGrids[i].LineWorkGridFile.Entities[j];
          // Polygons are recognised by ElementType, and each is reversed in place when needed.
          if (LEntity.ElementType == TNFFLineWorkElementType.kNFFLineWorkPolygonElement)
          {
            (LEntity as TNFFLineworkPolygonEntity).EnsurePolygonClockwise();
          }
        }
      }
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: IsValidFileExtension
    /////
    ///// Parameters:
    /////   AFileName - The name of the file to check.
    /////
    ///// Method Description:
    /////   Whether the extension of the file name suits the type of this file.
    /////
    ///////////////////////////////////////////////////////////////////////////////////
    internal virtual bool IsValidFileExtension(string AFileName)
    {
      // Path.GetExtension includes the dot, and comparisons ignore case. File types other than
      // detail and background never match.
      if (FNFFFileType == TNFFFileType.detail)
        return NFFGlobals.SameText(Path.GetExtension(AFileName), TNFFGlobalConstants.TNFF_DETAIL_FILE_EXTENSION);

      if (FNFFFileType == TNFFFileType.background)
      {
        if (NFFGlobals.SameText(Path.GetExtension(AFileName), TNFFGlobalConstants.TNFF_BACKGROUND_FILE_EXTENSION))
          return true;
        return NFFGlobals.SameText(Path.GetExtension(AFileName), TNFFGlobalConstants.TNFF_ALTERNATE_BACKGROUND_FILE_EXTENSION);
      }

      return false;
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: SetGridOrigin
    /////
    ///// Parameters:
    /////   ACentreX - The X coordinate about which to place the grid origin.
    /////   ACentreY - The Y coordinate about which to place the grid origin.
    /////   AGridSize - The grid square size to which to snap the origin.
    /////
    ///// Method Description:
    /////   Snaps the grid origin to a multiple of the grid square size, rounding
    /////   negative coordinates downwards.
    /////
    ///////////////////////////////////////////////////////////////////////////////////
    internal void SetGridOrigin(double ACentreX, double ACentreY, int AGridSize)
    {
      // The cast truncates toward zero, so negative centres are stepped down one square; the
      // result always satisfies centre − size ≤ origin ≤ centre. Example with size 3072: 5000
      // gives 3072, -5000 gives -3072 and then -6144, and 0 gives 0.
      FGridOriginX = (int)(ACentreX / AGridSize) * AGridSize;
      FGridOriginY = (int)(ACentreY / AGridSize) * AGridSize;

      if (Math.Sign(ACentreX) == -1)
        FGridOriginX -= AGridSize;
      if (Math.Sign(ACentreY) == -1)
        FGridOriginY -= AGridSize;
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: SaveDataIslandsAsXML
    /////
    ///// Parameters:
    /////
    ///// Method Description:
    /////   Save a DataIslands (Strings in XML Format)
    /////
    ///////////////////////////////////////////////////////////////////////////////////
    internal void SaveDataIslandsAsXML()
    {
      Stream LStream = null;
      string LStreamName;

      // Indices run from 0 without gaps, which ReadDataIslandsFromCompoundDocument needs in order
      // to find every island.
      for (int i = 0; i < FXMLDataIslands.Count; i = i + 1)
      {
        LStreamName = String.Format(TNFFGlobalConstants.TNFF_XML_STREAM_NAME + "{0:D4}", i);

        LStream = FFileStorage;
        FStreamList.Add(TNFFStreamInfo.Create(LStreamName, (int)LStream.Length, 0));
        TTMLib.StreamHelper.WriteWideStringToStream(LStream, FXMLDataIslands[i].XML);

        FStreamList.Last.Length = (int)(LStream.Length - FStreamList.Last.Offset);
      }
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: ReadRelatedStreams
    /////
    ///// Parameters:
    /////   
    /////
    ///// Method Description:
    /////   Read related streams from the related streams contained in the file, into
    /////   structures of TNFFRelatedStreamList, until no further stream is found.
    /////
    /////////////////////////////////////////////////////////////////////////////////
    internal void ReadRelatedStreams()
    {
      // Each related stream holds a wide string moniker, an integer version, a 64-bit length and
      // then the raw bytes. The position is reset from the stream list on every pass, so a stream
      // whose moniker yields no object is skipped without upsetting the next one.
      TNFFRelatedStream LRelatedStream = null;
      Stream LStream = null;
      int LVersion = 0;
      long LLength;
      string LMoniker;
      TNFFStreamInfo LStreamInfo;
      string LStreamName;
      int i = 0;

      FRelatedStreams.Clear();

      do
      {
        LStream = null;
        LStreamName = String.Format(TNFFGlobalConstants.TNFF_RELATED_STREAM_NAME + "{0:D4}", i);

        if (FFileStorage != null)
        {
          LStreamInfo = FStreamList.Locate(LStreamName);

          if (LStreamInfo != null)
          {
            LStream = FFileStorage;
            LStream.Position = LStreamInfo.Offset;
          }
        }
        if (LStream != null)
        {
          LMoniker = TTMLib.StreamHelper.ReadWideStringFromStream(LStream);
          LVersion = TTMLib.StreamHelper.ReadIntegerFromStream(LStream);

          LRelatedStream = FRelatedStreams.CreateNewRelatedStream(LMoniker, LVersion); 

          if (LRelatedStream != null)
          {
            LLength = TTMLib.StreamHelper.ReadInt64FromStream(LStream);
            NFFGlobals.CopyStream(LStream, LRelatedStream.Stream, LLength);
          }
        }
        // Stops at the first missing index, as for data islands.
        i = i + 1;
      }
      while (LStream != null);
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: SaveRelatedStreamsToFile
    /////
    ///// Parameters:
    /////
    ///// Method Description:
    /////   Saves the related streams of the TNFFRelatedStreamList into the NFF file
    /////
    /////////////////////////////////////////////////////////////////////////////////
    internal void SaveRelatedStreamsToFile()
    {
      // Uses the layout ReadRelatedStreams expects. The source is rewound first so it is copied
      // whole whatever its position, and the length written is its full Length.
      Stream LStream = null;
      string LStreamName;

      for (int i = 0; i < FRelatedStreams.Count; i = i + 1)
      {
        LStreamName = String.Format(TNFFGlobalConstants.TNFF_RELATED_STREAM_NAME + "{0:D4}", i);
        LStream = FFileStorage;
        FStreamList.Add(TNFFStreamInfo.Create(LStreamName, (int)LStream.Length, 0));

        TTMLib.StreamHelper.WriteWideStringToStream(LStream, FRelatedStreams[i].Moniker);
        TTMLib.StreamHelper.WriteIntegerToStream(LStream, FRelatedStreams[i].Version);

        TTMLib.StreamHelper.WriteInt64ToStream(LStream, FRelatedStreams[i].Stream.Length);
        FRelatedStreams[i].Stream.Seek(0, SeekOrigin.Begin);
        NFFGlobals.CopyStream(FRelatedStreams[i].Stream, LStream);

        FStreamList.Last.Length = (int)(LStream.Length - FStreamList.Last.Offset);
      } 
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: HasGuidanceAlignments
    /////
    ///// Method Description:
    /////   Whether this type and version of file holds guidance alignments.
    /////
    /////////////////////////////////////////////////////////////////////////////////
    internal virtual bool HasGuidanceAlignments()
    {
      // Only background files from nffVer1_005 on carry guidance alignments.
      if (FFileVersion >= TNFFFileVersions.nffVer1_005)
        return FNFFFileType == TNFFFileType.background;

      return false;
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: AlignGuidance
    /////
    ///// Parameters:
    /////   GuidanceAlignment - The guidance alignment added to the file.
    /////
    ///// Method Description:
    /////   Called whenever a guidance alignment is added to the file.
    /////
    /////////////////////////////////////////////////////////////////////////////////
    internal virtual void AlignGuidance(TNFFGuidableAlignmentEntity GuidanceAlignment)
    {
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: ProcessGuidanceAlignments
    /////
    ///// Parameters:
    /////
    ///// Method Description:
    /////   Links the named guidance IDs to their guidance alignments, removes named
    /////   guidance IDs without an alignment and alignments without entities, and
    /////   renumbers the remaining named guidance IDs.
    /////
    /////////////////////////////////////////////////////////////////////////////////
    public void ProcessGuidanceAlignments()
    {
      // Order matters. Links are made first, and unwanted entries are then set to null rather than
      // removed, so the indices stay valid during the loop. Only after that are the nulls removed.
      int i;

      foreach (var NamedGuidanceID in NamedGuidanceIDs)
      {
        if (NamedGuidanceID.GuidanceAlignment == null)
        {
          // A named ID without a link is matched to the alignment with the same guidance ID, if
          // there is one.
          NamedGuidanceID.GuidanceAlignment = GuidanceAlignments.Locate(NamedGuidanceID.ID);
        }
      }

      for (i = 0; i < NamedGuidanceIDs.Count; ++i)
      {
        TNFFGuidableAlignmentEntity Ga = NamedGuidanceIDs[i].GuidanceAlignment;
        if (Ga == null)
        {
          // A named ID with no alignment is dropped. Alignments with no named ID are kept.
          NamedGuidanceIDs[i] = null;
          continue;
        }
        if (!NamedGuidanceIDs[i].GuidanceAlignment.Entities.Any())
        {
          // The alignment must be in GuidanceAlignments; otherwise IndexOf returns -1 and the
          // indexer throws.
          var index = GuidanceAlignments.IndexOf(NamedGuidanceIDs[i].GuidanceAlignment);
          GuidanceAlignments[index] = null;
          NamedGuidanceIDs[i] = null;
        }
      }
      NamedGuidanceIDs.RemoveAll(Nid => Nid == null);
      GuidanceAlignments.RemoveAll(Alignment => Alignment == null);

      NamedGuidanceIDs.SortByID();

      for (i = 0; i < NamedGuidanceIDs.Count; ++i)
      {
        // IDs become 0 to Count − 1 in sorted order: 3, 7, 9 become 0, 1, 2. The ID setter
        // renumbers each linked alignment too, so the stream names used on save follow the new
        // IDs.
        NamedGuidanceIDs[i].ID = i;
      }

    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: OpenCompoundDocumentReadOnly
    /////
    ///// Parameters:
    /////     FileName - The name of the file to open.
    /////     openFileFunc - The platform specific function opening the file.
    ///// Returns:
    /////   True on success
    ///// Method Description:
    /////   This function opens the file for reading only.
    /////
    /////////////////////////////////////////////////////////////////////////////////
    protected bool OpenCompoundDocumentReadOnly(string FileName, OpenFileStreamFunc openFileFunc)
    {
      return OpenCompoundDocument(FileName, openFileFunc, true);
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: OpenCompoundDocumentRW
    /////
    ///// Parameters:
    /////     FileName - The name of the file to open.
    /////     openFileFunc - The platform specific function opening the file.
    ///// Returns:
    /////   True on success
    ///// Method Description:
    /////   This function opens the file for reading and writing.
    /////
    /////////////////////////////////////////////////////////////////////////////////
    protected bool OpenCompoundDocumentRW(string FileName, OpenFileStreamFunc openFileFunc)
    {
      return OpenCompoundDocument(FileName, openFileFunc, false);
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: OpenCompoundDocument
    /////
    ///// Parameters:
    /////   FileName - The name of the file to open.
    /////   openFileFunc - The platform specific function opening the file.
    /////   openReadOnly - Whether to open the file for reading only.
    ///// Returns:
    /////   True on success
    ///// Method Description:
    /////   This function OPENS the file that is of 
    /////   Structured compound file (.TNFFFILE) type
    /////
    /////////////////////////////////////////////////////////////////////////////////
    protected bool OpenCompoundDocument(string FileName, OpenFileStreamFunc openFileFunc, bool openReadOnly)
    {
      // A null stream means the open failed, and FFileStorage is left untouched. Exceptions thrown
      // by openFileFunc propagate to the caller.
      Stream fileStream = openFileFunc(FileName, openReadOnly);
      if(null != fileStream)
      {
        FFileStorage = fileStream;
      }
      else
      {
        return false;
      }

      return true;
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: LoadFromFile
    /////
    ///// Parameters:
    /////   Filename - Name of the file that you want to load.
    /////   openFileFunc - The platform specific function opening the file.
    /////
    ///// Method Description:
    /////   This function loads a file and all its content into the memory.
    /////   It opens the given file with OpenCompoundDocumentReadOnly and locates all the subsidiary streams and loads 
    /////   them from their respective locations.
    /////
    /////////////////////////////////////////////////////////////////////////////////
    public virtual bool LoadFromFile(string Filename, OpenFileStreamFunc openFileFunc)
    {
      // Cleared first so that, if the open fails, the finally block cannot dispose a stream left
      // over from earlier.
      this.FFileStorage = null;

      try
      {      
        // STEP 1: Open file for input. (Read it)
        if (!OpenCompoundDocumentReadOnly(Filename, openFileFunc))
        {
          return false;
        }
        // STEP 2: Read Table of Contents of file and Store Information 
        if (!LoadStreamsFromFile())
        {
          return false;
        }

        // STEP 2a: Initialise grid cell linework file with default name.
        Grids.RegisterStreams("");
        // Each surface boundary is read from the stream named after its ID, the same name
        // SaveToFile writes.
        foreach (var LSurface in FSurfaceList)
          LSurface.Boundary.LoadDataFromNFFStreamEx(String.Format(Properties.Resources.LogFileSurfaceIdGridFileFormatString, LSurface.ID, LSurface.ID));

         // STEP 3: If nffVer 1.006+ look for 3d linework file
        if (FFileVersion >= TNFFFileVersions.nffVer1_006)
        {
          // The 3D linework stream is optional and is read only when listed.
          if (StreamList.Locate(F3DLineworkGridFile.GridCellFileName()) != null)
          {
            this.F3DLineworkGridFile.LoadDataFromNFFStreamEx(this.F3DLineworkGridFile.GridCellFileName());
          }         
        }

        // STEP 4: Read guidance alignments from file
        if (HasGuidanceAlignments())
        {
          // Loop through list of guidance alignments and read lists of linework entities
          for (int i = 0; i < FNamedGuidanceIDList.Count; i = i + 1)                                      
          {
            // One alignment is created per named ID, in list order, and Add fires AlignGuidance
            // for each. The stream name pads the ID to four digits, so ID 12 reads
            // "GridCellFile0012".
            FGuidanceAlignments.Add(TNFFGuidableAlignmentEntity.Create(this));
            
            String AGridName = String.Format("GridCellFile{0:D04}", FNamedGuidanceIDList[i].ID);
            
            FGuidanceAlignments.Last().LoadDataFromNFFStreamEx(AGridName);
          }

          // Runs after all alignments are loaded, so empty ones can be dropped and the IDs
          // renumbered.
          ProcessGuidanceAlignments();
        }

        // STEP 5: Read related streams from file
        if (FFileVersion >= TNFFFileVersions.nffVer1_003)
          ReadRelatedStreams();
        
        // STEP 6: Read Related data bits if any
        if (FFileVersion >= TNFFFileVersions.nffVer2_000)
        {
          this.ReadDataIslandsFromCompoundDocument();
          FGestalt = FXMLDataIslands.Locate(TNFFGlobalConstants.TNFF_BRIMETO_GESTALT_STREAM_NAME) as TNFFGestaltDataIsland;
        }

        // STEP 7
        FIsEmpty = false;
        // The file is marked as loaded and named only once every step has succeeded.
        FFileName = Filename;

        return true;
      }
      catch
      {
        // Any exception yields false. Content read before the failure stays in the object.
        return false;
      }
      finally
      {
        // STEP 8: Close file
        if (FileStorage != null)
        {
          // Runs on every path, including the early returns, so the storage is always closed.
          FFileStorage.Dispose();
          FFileStorage = null;
        }
      }
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: LoadHeaderFromFile
    /////
    ///// Parameters:
    /////   Filename - Name of the file that you want to load.
    /////   openFileFunc - The platform specific function opening the file.
    /////
    ///// Method Description:
    /////   This function loads only the header of a file.
    /////   It opens the given file with OpenCompoundDocumentReadOnly and locates all the subsidiary streams. 
    /////   Loads only the header from the file.
    /////
    /////////////////////////////////////////////////////////////////////////////////
    public virtual bool LoadHeaderFromFile(string Filename, OpenFileStreamFunc openFileFunc)
    {
      // Reads only the stream table and the TOC, which sets the version, grid origin, grid size
      // and the lists held in the TOC. Unlike in LoadFromFile, exceptions are not caught here.
      this.FFileStorage = null;

      try
      {      
        // STEP 1: Open file for input. (Read it)
        if (!OpenCompoundDocumentReadOnly(Filename, openFileFunc))
          return false;
          
        // STEP 2: Read Table of Contents(TOC) of file and Store Information (i.e parse streams)
        if (!LoadStreamsFromFile())
          return false;
        else 
          return true;
      }
      finally
      {
        // STEP 3: Close file
        if (FileStorage != null)
        {
          FFileStorage.Dispose();
          FFileStorage = null;
        }
      }
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: LoadGestaltFromFile
    /////
    ///// Parameters:
    /////   Filename - Name of the file that you want to load.
    /////   openFileFunc - The platform specific function opening the file.
    /////
    ///// Method Description:
    /////   This function loads only the Gestalt data islands from a file.
    /////
    /////////////////////////////////////////////////////////////////////////////////
    public virtual bool LoadGestaltFromFile(string Filename, OpenFileStreamFunc openFileFunc)
    {
      this.FFileStorage = null;
      try
      {
        // STEP 1: Open file for input. (Read it)
        if (!OpenCompoundDocumentReadOnly(Filename, openFileFunc))
          return false;
        
        // STEP 2: Read Table of Contents(TOC) of file and Store Information (i.e parse streams)
        if (!this.LoadStreamsFromFile())
          return false;

        // Before nffVer2_000 there are no data islands, and the result is still true.
        if (FFileVersion >= TNFFFileVersions.nffVer2_000)
        {
          this.ReadDataIslandsFromCompoundDocument();
          FGestalt = FXMLDataIslands.Locate(TNFFGlobalConstants.TNFF_BRIMETO_GESTALT_STREAM_NAME) as TNFFGestaltDataIsland;
        }
        return true;
      }
      finally
      {
        if (FileStorage != null)
        {
          FFileStorage.Dispose();
          FFileStorage = null;
        }
      }
    }

    /// <summary>
    ///   Adds linework into the grid cells, or into the 3D linework storage 
    ///   in this file object.
    /// </summary>
    /// <param name="entities">
    ///   All the linework entities to add.
    /// </param>
    /// <param name="isBackgroundOnly">
    ///   <para>
    ///     <b>true</b>, if all entities are to be added to the grid cells they cover.
    ///   </para>
    ///   <para>
    ///     Otherwise <b>false</b>, in which case 3D entities are added to the 3D linework storage
    ///     and all other entities to the grid cells they cover.
    ///   </para>
    /// </param>
    public void AddLineworkEntities(TNFFLineWorkEntityList entities, bool isBackgroundOnly)
    {
      foreach (var entity in entities)
      {
        // Unless all linework is background, 3D entities go to the 3D linework store and not into
        // grid cells.
        if (!isBackgroundOnly && entity.Is3D)
        {
          F3DLineworkGridFile.Entities.Add(entity);
          continue;
        }
        int localStartColumn, localEndColumn, localStartRow, localEndRow;
        // Each remaining entity is added to every cell its bounding box overlaps, so several cells
        // can share one entity. The box must have all four values set.
        this.GridCellRange(
            entity.BoundingBox().MinX.Value,
            entity.BoundingBox().MinY.Value,
            entity.BoundingBox().MaxX.Value,
            entity.BoundingBox().MaxY.Value,
            out localStartColumn,
            out localStartRow,
            out localEndColumn,
            out localEndRow);
        // Inclusive at both ends, matching GridCellRange.
        for (int column = localStartColumn; column <= localEndColumn; column = column + 1)
        {
          for (int row = localStartRow; row <= localEndRow; row = row + 1)
          {
            Grids.GridCells(column, row).AddLineworkEntity(entity);
          }
        }
      }
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: DumpToText
    /////
    ///// Parameters:
    /////   fileStream - The stream to save the dumped text into.
    /////   ErrorStatus - The returned error status.
    /////
    ///// Method Description:
    /////   This method is convenient for testing, because it takes the binary information extracted from
    /////   the NFFFile, and writes it to a text file. In this way we can find discrepancy in what we parse from 
    /////   the NFF file.
    /////
    ///////////////////////////////////////////////////////////////////////////////////
    public void DumpToText(Stream fileStream, ref SVxConverter.NFF.Types.TNFFErrorStatus ErrorStatus)
    {
      DumpToText(fileStream, ref ErrorStatus, false);
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: DumpToText
    /////
    ///// Parameters:
    /////   fileStream - The stream to save the dumped text into.
    /////   ErrorStatus - The returned error status.
    /////   dataOnly - Whether to omit the gestalt information.
    /////
    ///// Method Description:
    /////   This method is convenient for testing, because it takes the binary information extracted from
    /////   the NFFFile, and writes it to a text file. In this way we can find discrepancy in what we parse from 
    /////   the NFF file.
    /////
    ///////////////////////////////////////////////////////////////////////////////////
    public void DumpToText(Stream fileStream, ref SVxConverter.NFF.Types.TNFFErrorStatus ErrorStatus, bool dataOnly)
    {
      TNFFLineWorkEntityList LPolyLines = null;
      TNFFLineWorkEntityList LOriginalEntities;
      TNFFSurface LSurface = null;
      TTextDumpStream LStream = null;

      // FErrorStatus is reset here and handed back through ErrorStatus at the end.
      FErrorStatus = TNFFErrorStatus.cOCErrorNoError;

      LStream = TTextDumpStream.Create(fileStream);

      if (!String.IsNullOrEmpty(FFileName))
        LStream.WriteLine(Properties.Resources.LogFileFirstLineFileNameFormatString, this.GetType().Name, FFileName);

      LStream.WriteLine(Properties.Resources.LogFileFileVersionFormatString, NFFConstants.NFFFileVersionDesc(FFileVersion));

      LStream.WriteLine(Properties.Resources.LogFileGridOriginInfoFormatString, FGridOriginX, FGridOriginY, FGridSize);

      // The gestalt lines are written only for nffVer2_000 and later, and are omitted when
      // dataOnly is set.
      if (FFileVersion >= TNFFFileVersions.nffVer2_000)
      {
        if (!dataOnly)
        {
          LStream.WriteLine(Properties.Resources.LogFileGestaltProgramIdentityFormatString, FGestalt.ProgramIdentity);
          LStream.WriteLine(Properties.Resources.LogFileGestaltUserIdentityFormatString, FGestalt.UserIdentity);
          LStream.WriteLine(Properties.Resources.LogFileGestaltMachineIdentityFormatString, FGestalt.MachineIdentity);
          LStream.WriteLine(Properties.Resources.LogFileGestaltRegisteredOrganizationFormatString, FGestalt.RegisteredOrganization);
          LStream.WriteLine(Properties.Resources.LogFileGestaltRegisteredOwnerFormatString, FGestalt.RegisteredOwner);
        }
      }

      // Background files hold no surfaces or reference surfaces.
      if (FNFFFileType != TNFFFileType.background)
      {
        FSurfaceList.DumpToText(LStream);
        FReferenceSurfaceList.DumpToText(LStream);
      }

      FNamedGuidanceIDList.DumpToText(LStream);

      FGrids.DumpToText(LStream);

      if (FFileVersion >= TNFFFileVersions.nffVer1_006)
      {
        if (F3DLineworkGridFile.Entities.Any())
        {
          F3DLineworkGridFile.DumpToText(LStream, FGridOriginX, FGridOriginY);
        }
      }

      for (int i = 0; i < FSurfaceList.Count; i = i + 1)
      {
        // Boundaries are dumped as polylines joined from their lines, the same way they are saved.
        // The original entity list is put back afterwards, so dumping leaves the surface
        // unchanged.
        LPolyLines = Utils.NFFUtils.NFFConvertLinesToPolyLines(FSurfaceList[i].Boundary.Entities);
        LSurface = FSurfaceList[i];

        if (LPolyLines != null)
        {
          LOriginalEntities = LSurface.Boundary.Entities;

          LSurface.Boundary.Entities = LPolyLines;
          LSurface.Boundary.DumpToText(LStream, FGridOriginX, FGridOriginY);

          LSurface.Boundary.Entities = LOriginalEntities;
          LPolyLines = null;
        }
        else
        {
          LSurface.Boundary.DumpToText(LStream, FGridOriginX, FGridOriginY);
        }
      }

      if (HasGuidanceAlignments())
      {
        for (int i = 0; i < FGuidanceAlignments.Count; i = i + 1)
        {
          FGuidanceAlignments[i].DumpToText(LStream, FGridOriginX, FGridOriginY);
        }
      }

      LStream.Dispose();

      ErrorStatus = FErrorStatus;
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: SaveToFile
    /////
    ///// Parameters:
    /////   Filename - Name of the file that you want to save.
    /////   saveInfo - The platform specific information used when saving.
    /////   ErrorStatus - The returned error status.
    /////
    ///// Method Description:
    /////   This method saves an NFF File into disk
    /////
    ///////////////////////////////////////////////////////////////////////////////////
    public virtual void SaveToFile(string Filename, SaveInfo saveInfo, ref SVxConverter.NFF.Types.TNFFErrorStatus ErrorStatus)
    {
      TNFFLineWorkEntityList LPolyLines = null;
      TNFFLineWorkEntityList LOriginalEntities;
      TNFFSurface LSurface = null;
      string LGridName;
      Int32 TOCLength;

      FErrorStatus = TNFFErrorStatus.cOCErrorNoError;
      FStreamList.Clear();

      // This is a check for extreme cases, because it can't support extremely large TIN models
      for (int i = 0; i < Grids.Count; i = i + 1)
      {
        for (int j = 0; j < Grids[i].SurfaceFileCount; j = j + 1)
        {
          TTMLib.TBrimetoTINModel TTM = Grids[i].GetSurfaceFile(j).TTM;

          // Any cell model with more than 10000 triangles or vertices stops the save with
          // cOCErrorModelTooLarge, before a file is created.
          if (TTM.Triangles.Count > 10000)
          {
            ErrorStatus = TNFFErrorStatus.cOCErrorModelTooLarge;
            return;
          }
          if (TTM.Vertices.Count > 10000)
          {
            ErrorStatus = TNFFErrorStatus.cOCErrorModelTooLarge;
            return;
          }
        }
      }

      this.FFileStorage = null;

      // Versions before nffVer1_005 throw rather than report through ErrorStatus.
      if (FFileVersion < TNFFFileVersions.nffVer1_005)
      {
        throw new NotSupportedException("Not available for this nff file version");
      }

      try
      {
        this.FFileStorage = saveInfo.createFileStreamFunc(Filename);
      }
      catch
      {
        // A failure to create the stream is reported as cOCErrorWritingFile; nothing has been
        // written at this point.
        ErrorStatus = TNFFErrorStatus.cOCErrorWritingFile;
        return;
      }

      TOCLength = 0;
      // Placeholder for the position of the stream table, patched once all streams are written.
      TTMLib.StreamHelper.WriteIntegerToStream(FFileStorage, TOCLength);

      // STEP 1: Handle compound file
      try
      {
        // Streams are appended in this order: system identification, index section, grid cells, 3D
        // linework, surface boundaries, guidance alignments, related streams and data islands. The
        // stream table comes last.
        SaveSystemIdentificationToFile();
        SaveIndexSectionToCompoundDoc();
        Grids.SaveToNFFFile("", FFileVersion);

        // An error recorded in FErrorStatus stops the save here. The finally block still closes
        // the storage and reports the status.
        if (FErrorStatus != TNFFErrorStatus.cOCErrorNoError)
        {
          return;
        }

        // Create a file for storing the 3D background linework entities if they are needed
        if (F3DLineworkGridFile.Entities != null)
        {
          // The 3D linework stream exists only from nffVer1_006 on, and only when there is 3D
          // linework.
          if (FFileVersion >= TNFFFileVersions.nffVer1_006)
          {
            if (F3DLineworkGridFile.Entities.Count > 0)
            {
              F3DLineworkGridFile.SaveDataToNFFStreamEx(F3DLineworkGridFile.GridCellFileName(), this.FGridOriginX, this.FGridOriginY);
            }
          }
        }


        for (int i = 0; i < FSurfaceList.Count; i = i + 1)
        {
          string BoundaryStreamName = String.Format(Properties.Resources.LogFileSurfaceIdGridFileFormatString, FSurfaceList[i].ID, FSurfaceList[i].ID);

          // Boundaries are stored as polylines joined from their lines, and the original lines are
          // put back after saving.
          LPolyLines = Utils.NFFUtils.NFFConvertLinesToPolyLines(FSurfaceList[i].Boundary.Entities);
          LSurface = FSurfaceList[i];

          // Create a file for storing the surface boundary linework entities
          if (LPolyLines != null)
          {
            LOriginalEntities = LSurface.Boundary.Entities;

            LSurface.Boundary.Entities = LPolyLines;
            LSurface.Boundary.SaveDataToNFFStreamEx(BoundaryStreamName, FGridOriginX, FGridOriginY);

            LSurface.Boundary.Entities = LOriginalEntities;
            LPolyLines = null;
          }
          else
          {
            LSurface.Boundary.SaveDataToNFFStreamEx(BoundaryStreamName, this.FGridOriginX, this.FGridOriginY);
          }
        }

        if (FErrorStatus != TNFFErrorStatus.cOCErrorNoError)
        {
          return;
        }

        // == When file has guidance alignments, process the files
        //    for each named guidance id.
        if (HasGuidanceAlignments())
        {
          for (int i = 0; i < FGuidanceAlignments.Count; i = i + 1)
          {
            // The stream name comes from the alignment's GuidanceID, while the loader builds it
            // from the named IDs. The two agree because linking a named ID copies its ID into the
            // alignment.
            LGridName = String.Format("GridCellFile{0:D04}", FGuidanceAlignments[i].GuidanceID);

            FGuidanceAlignments[i].SaveDataToNFFStreamEx(LGridName, FGridOriginX, FGridOriginY);
          }
        }
        if (FErrorStatus != TNFFErrorStatus.cOCErrorNoError)
        {
          return;
        }

        if (FFileVersion >= TNFFFileVersions.nffVer1_003)
        {
          // Related streams need nffVer1_003 or later, and none are written when the list is
          // empty.
          if (FRelatedStreams.Count > 0)
          {
            SaveRelatedStreamsToFile();
          }
        }
        if (FErrorStatus != TNFFErrorStatus.cOCErrorNoError)
        {
          return;
        }

        if (FFileVersion >= TNFFFileVersions.nffVer2_000)
        {
          // The gestalt island is filled from saveInfo at save time. It is written with the other
          // data islands because the constructor placed it in that list.
          FGestalt.ProgramIdentity = TNFFFileSystemIdentificationStringMgr.Instance.SystemIdentificationString;
          FGestalt.UserIdentity = saveInfo.LocalUserName;
          FGestalt.MachineIdentity = saveInfo.LocalComputerName;
          FGestalt.RegisteredOwner = saveInfo.RegisteredOwner;
          FGestalt.RegisteredOrganization = saveInfo.RegisteredCompany;

          SaveDataIslandsAsXML();
        }

        if (FFileStorage != null)
        {
          FFileStorage.Position = 0;
          if (FStreamList.Count > 0)
          {
            // The stream table goes at the end of the last stream, since the position is moved
            // back to the end below. Example: a last stream at offset 5000 with length 200 puts
            // 5200 at the start of the file.
            TOCLength = FStreamList.Last.Offset + FStreamList.Last.Length;
            TTMLib.StreamHelper.WriteIntegerToStream(FFileStorage, TOCLength);
          }
          FFileStorage.Position = FFileStorage.Length;
        }

        // STEP 2: Write the Compound Document Section Table
        FStreamList.SaveToStream(FFileVersion, FFileStorage);
      }
      finally
      {
        if (FFileStorage != null)
        {
          FFileStorage.Dispose();
          FFileStorage = null;
        }
        // The stream list is cleared after every save, so StreamList is empty afterwards.
        FStreamList.Clear();

        // Set in the finally block so that the early returns inside the try also report the
        // status.
        ErrorStatus = FErrorStatus;
      }
      return;
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: HasData
    /////
    ///// Method Description:
    /////   This method determines whether the file has data or not. 
    /////
    ///////////////////////////////////////////////////////////////////////////////////
    public bool HasData
    {
      get
      {
        // The file has data when it has 3D linework, any named guidance ID, or anything in its
        // grid cells.
        if (F3DLineworkGridFile.Entities.Count > 0)
        {
          return true;
        }

        if (FNamedGuidanceIDList.Count > 0)
        {
          return true;
        }

        return Grids.HasData;
      }
    }

    /// <summary>
    ///   Adds a guidance alignment, together with its named guidance ID, to the file.
    /// </summary>
    /// <param name="NamedGuidanceID">
    ///   Guidance named id (to assist in selection independent of the geometric representation)
    ///   for the 3D linear guidance alignment.
    /// </param>
    /// <param name="GuidableAlignment">
    ///   The guidable alignment geometry type to add.
    /// </param>
    /// <returns>
    ///   Returns true on success, otherwise false.
    /// </returns>
    public bool AddGuidanceAlignment(TNFFNamedGuidanceID NamedGuidanceID, TNFFGuidableAlignmentEntity GuidableAlignment)
    {
      // Linking copies the named ID into the alignment. The owner is set before adding, so
      // AlignGuidance, fired by the add, sees this file as owner. Always returns true.
      NamedGuidanceID.GuidanceAlignment = GuidableAlignment;
      FNamedGuidanceIDList.Add(NamedGuidanceID);
      GuidableAlignment.Owner = this;
      FGuidanceAlignments.Add(GuidableAlignment);

      return true;
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Function Name: CalcGridOrigin
    /////
    ///// Returns:
    /////   Whether the given extents are valid.
    /////
    ///// Method Description:
    /////   Used to set the values of the grid origion points in file X and Y coordinates
    /////   from the centre of the given extents.
    /////
    /////////////////////////////////////////////////////////////////////////////////
    public virtual bool CalcGridOrigin(double MinX, double MinY, double MaxX, double MaxY)
    {
      // Invalid extents leave the origin unchanged and return false.
      bool ValidExtents = NFFUtils.NFFValidExtentRange(MinX, MinY, MaxX, MaxY);

      if (ValidExtents)
      {
        // The origin snaps to DefaultGridSize, not to the current GridSize. Example: extents from
        // 1000 to 7000 give a centre of 4000 and an origin of 3072.
        SetGridOrigin((MinX + MaxX) / 2.0, (MinY + MaxY) / 2.0, DefaultGridSize);
      }

      return ValidExtents;
    }

    #region Property Accessors

    /// <summary>
    ///   The ordered list of streams that appear in the file.
    /// </summary>
    public TNFFStreamInfoList StreamList
    {
      get
      {
        return FStreamList;
      }
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Property Name: NFFFileType
    /////
    ///// Property Description:
    /////   Accessor for the type of the file.
    /////
    /////////////////////////////////////////////////////////////////////////////////
    public TNFFFileType NFFFileType
    {
      get
      {
        return FNFFFileType;
      }
      protected set
      {
        FNFFFileType = value;
      }
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Property Name: FileVersion
    /////
    ///// Property Description:
    /////   Accessor for the version of the file.
    /////
    /////////////////////////////////////////////////////////////////////////////////
    public TNFFFileVersions FileVersion
    {
      get
      {
        return this.FFileVersion;
      }
      // The value is not validated; SaveToFile throws for versions before nffVer1_005.
      set
      {
        FFileVersion = value;
      }
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Property Name: Grids
    /////
    ///// Property Description:
    /////   Accessor for the TNFFGrid container which contains the object for the file,
    /////   including its grid cells.
    /////
    /////////////////////////////////////////////////////////////////////////////////
    public TNFFGridList Grids
    {
      get
      {
        return FGrids;
      }
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Property Name: ThreeDLineDesignGridFile
    /////
    ///// Property Description:
    /////   Accessor for the container that stores the 3D linework.
    /////
    /////////////////////////////////////////////////////////////////////////////////
    public TNFF3DGridLineworkFile ThreeDLineDesignGridFile
    {
      get
      {
        return F3DLineworkGridFile;
      }
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Property Name: GridSize
    /////
    ///// Property Description:
    /////   The size of the individual grid squares.
    /////
    /////////////////////////////////////////////////////////////////////////////////
    public int GridSize
    {
      get
      {
        return FGridSize;
      }
      // Only stores the value. Unlike SetAlignmentGridSquareSize, it does not redistribute
      // surfaces already in the grids.
      set
      {
        FGridSize = value;
      }
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Property Name: GridOriginX
    /////
    ///// Property Description:
    /////   The X coordinate of the grid origin.
    /////
    /////////////////////////////////////////////////////////////////////////////////
    public int GridOriginX
    {
      get
      {
        return this.FGridOriginX;
      }
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Property Name: GridOriginY
    /////
    ///// Property Description:
    /////   The Y coordinate of the grid origin.
    /////
    /////////////////////////////////////////////////////////////////////////////////
    public int GridOriginY
    {
      get
      {
        return FGridOriginY;
      }
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Property Name: Surfaces
    /////
    ///// Property Description:
    /////   The collection of TIN surfaces contained in the file.
    /////
    /////////////////////////////////////////////////////////////////////////////////
    public TNFFSurfaceList Surfaces
    {
      get
      {
        return FSurfaceList;
      }
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Property Name: NamedGuidanceIDs
    /////
    ///// Property Description:
    /////   The collection of named guidance id containers contained in the file.
    /////
    /////////////////////////////////////////////////////////////////////////////////
    public TNFFNamedGuidanceIDList NamedGuidanceIDs
    {
      get
      {
        return FNamedGuidanceIDList;
      }
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Property Name: ReferenceSurfaces
    /////
    ///// Property Description:
    /////   The collection of reference surfaces (offset objects) contained in the file.
    /////
    /////////////////////////////////////////////////////////////////////////////////
    public TNFFVerticalOffsetList ReferenceSurfaces
    {
      get
      {
        return FReferenceSurfaceList;
      }
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Property Name: FileStorage
    /////
    ///// Property Description:
    /////   Accessor for the storage stream used for persisting the content of this
    /////   file object.
    /////
    /////////////////////////////////////////////////////////////////////////////////
    public Stream FileStorage
    {
      get
      {
        return FFileStorage;
      }
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Property Name: UnsupportedFileVersion
    /////
    ///// Property Description:
    /////   Whether this nff file is an unsupported file version.
    /////
    /////////////////////////////////////////////////////////////////////////////////
    public bool UnsupportedFileVersion
    {
      get
      {
        return FUnsupportedFileVersion;
      }
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Property Name: GuidanceAlignments
    /////
    ///// Property Description:
    /////   The collection of guidance alignments contained in the file.
    /////
    /////////////////////////////////////////////////////////////////////////////////
    public TNFFGuidableAlignmentEntityList GuidanceAlignments
    {
      get
      {
        return FGuidanceAlignments;
      }
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Property Name: Flags
    /////
    ///// Property Description:
    /////   The flags byte.
    /////
    /////////////////////////////////////////////////////////////////////////////////
    public byte Flags
    {
      get
      {
        return this.FFlags;
      }
      set
      {
        FFlags = value;
      }
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Property Name: XMLDataIslands
    /////
    ///// Property Description:
    /////   The collection of data islands contained in this file object. These are
    /////   alternate content information, either simple binary blobs or XML formatted
    /////   files.
    /////
    /////////////////////////////////////////////////////////////////////////////////
    public TNFFXMLDataIslandList XMLDataIslands
    {
      get
      {
        return FXMLDataIslands;
      }
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Property Name: Gestalt
    /////
    ///// Property Description:
    /////   The Brimeto gestalt informational data island for the file.
    /////
    /////////////////////////////////////////////////////////////////////////////////
    public TNFFGestaltDataIsland Gestalt
    {
      get
      {
        return FGestalt;
      }
      set
      {
        FGestalt = value;
      }
    }

    /////////////////////////////////////////////////////////////////////////////////
    /////
    ///// Property Name: RelatedStreams
    /////
    ///// Property Description:
    /////   The collection of related streams contained in this file object.
    /////
    /////////////////////////////////////////////////////////////////////////////////
    public TNFFRelatedStreamList RelatedStreams
    {
      get
      {
        return FRelatedStreams;
      }
    }

    public TNFFAvoidanceZoneType AvoidanceZoneType
    {
      get
      {
        return FAvoidanceZoneType;
      }
      set
      {
        FAvoidanceZoneType = value;
      }
    }

    public double AvoidanceZoneUndergroundServicesRadius
    {
      get
      {
        return FUndergroundServicesRadius;
      }
      set
      {
        FUndergroundServicesRadius = value;
      }
    }
    #endregion

    #region Constructor and Factory Methods

    /// <summary>
    ///   Default constructor for the class. It is protected so can only be called by descendents.
    /// </summary>
    protected TNFFFile()
    {
      this.FGrids = TNFFGridList.Create(this);
      this.FGridSize = DefaultGridSize;
      this.FIsEmpty = true;
      this.F3DLineworkGridFile = TNFF3DGridLineworkFile.Create(this);
      this.FSurfaceList = TNFFSurfaceList.Create(this);
      this.FNamedGuidanceIDList = TNFFNamedGuidanceIDList.Create();
      this.FReferenceSurfaceList = TNFFVerticalOffsetList.Create();
      this.FStreamList = TNFFStreamInfoList.Create();
      this.FUnsupportedFileVersion = false;
      this.FGuidanceAlignments = TNFFGuidableAlignmentEntityList.Create(this);
      // Every alignment added to the list, including those created while loading, is passed to
      // AlignGuidance. It does nothing here and is for descendants to override.
      FGuidanceAlignments.OnItemAdded = AlignGuidance;
      this.FXMLDataIslands = TNFFXMLDataIslandList.Create();
      this.FGestalt = TNFFGestaltDataIsland.Create();
      // The gestalt island goes into the data island list so that SaveDataIslandsAsXML writes it.
      FXMLDataIslands.Add(FGestalt);
      this.FRelatedStreams = TNFFRelatedStreamList.Create();
      AvoidanceZoneType = TNFFAvoidanceZoneType.CircleOnly;
    }

    /// <summary>
    ///   Factory method for creating an instance of one of the TIN layout file types, given the type of that file.
    /// </summary>
    /// <param name="type">
    ///   The type of the file to create.
    /// </param>
    /// <returns>
    ///   Returns the initialized object of type TNFFFile.
    /// </returns>
    public static TNFFFile Create(TNFFFileType type)
    {
      // The protected setter can be used in the initializer because this code runs inside the
      // class.
      return new TNFFFile()
      {
        NFFFileType = type
      };
    }

    /// <summary>
    ///   Factory method for creating an instance of one of the TIN layout file types, given the type of that file
    ///   and the version of the file type to create.
    /// </summary>
    /// <param name="type">
    ///   The type of the file to create.
    /// </param>
    /// <param name="version">
    ///   The version of the file to create.
    /// </param>
    /// <returns>
    ///   Returns the initialized object of type TNFFFile.
    /// </returns>
    public static TNFFFile Create(TNFFFileType type, TNFFFileVersions version)
    {
      TNFFFile result = Create(type);
      // The version is set directly and is not checked.
      result.FFileVersion = version;
      return result;
    }

    /// <summary>
    ///   Factory method for creating an instance of one of the TIN layout file types, given the type of that file
    ///   and the version of the file type to create.
    /// </summary>
    /// <param name="type">
    ///   The type of the file to create.
    /// </param>
    /// <param name="version">
    ///   The version of the file to create.
    /// </param>
    /// <param name="AGridSize">
    ///   The initial size of the individual grid squares.
    /// </param>
    /// <returns>
    ///   Returns the initialized object of type TNFFFile.
    /// </returns>
    public static TNFFFile Create(TNFFFileType type, TNFFFileVersions version, int AGridSize)
    {
      TNFFFile result = Create(type, version);
      result.GridSize = AGridSize;
      return result;
    }

    /// <summary>
    ///   Create and load from a named file. 
    /// </summary>
    /// <param name="AFileName">
    ///   The name of the file to load.
    /// </param>
    /// <param name="fileType">
    ///   The type of file that we want to load
    /// </param>
    /// <param name="openFileFunc">
    ///   The platform specific function opening the file.
    /// </param>
    /// <returns>
    ///   Returns a created and populated instance of the file.
    /// </returns>
    public static TNFFFile CreateFromFile(string AFileName, TNFFFileType fileType, OpenFileStreamFunc openFileFunc)
    {
      TNFFFile createdFile = Create(fileType);
      // A failed load raises ENFFFileException instead of returning false.
      if (false == createdFile.LoadFromFile(AFileName, openFileFunc))
        throw ENFFFileException.Create(Properties.Resources.ErrorFailedToLoadFile);

      return createdFile;
    }
    #endregion
  }
}
