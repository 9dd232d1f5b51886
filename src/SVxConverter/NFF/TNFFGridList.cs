/*
 * Holds the grid cells of an NFF file in insertion order and keeps a 13-bucket hash table over
 * their X/Y indices, so a cell can be found, or created, from its coordinates. Stream names from
 * the owner's stream list are parsed into a cell index and, optionally, a surface index. Each
 * stream is then sent to that cell's surface file or line-work file for loading. Saving, dumping
 * and TTM construction walk the cells in list order. InternalInsert adds each new cell to both its
 * bucket and the list, which keeps lookup and iteration consistent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using SVxConverter.NFF.Types;

namespace SVxConverter.NFF
{
  public class TNFFGridList : List<TNFFGrid>
  {
    public TNFFFile Owner
    {
      get
      {
        return mOwner;
      }
      private set
      {
        mOwner = value;
      }
    }
    private TNFFFile mOwner;

    #region Hashing
    internal int HashTableSize
    {
      get
      {
        return 13;
      }
    }

    /// <summary>
    /// The sign is dropped, so cells (2,3) and (-2,3) share a bucket: 2*17+3 = 37, and 37 % 13 =
    /// 11. Lookups therefore compare the exact indices.
    /// </summary>
    internal int Index(int AX, int AY)
    {
      return (Math.Abs(AX) * 17 + Math.Abs(AY)) % HashTableSize;
    }
    #endregion

    /// <summary>
    /// Buckets are created lazily. A null entry means no cell has hashed there yet.
    /// </summary>
    private readonly List<List<TNFFGrid>> HashTable = new List<List<TNFFGrid>>();

    private TNFFGridList(TNFFFile AOwner)
    {
      Owner = AOwner;

      // Capacity only reserves space and Count stays 0, which is why InternalInsert pads the table
      // with null buckets before indexing it.
      HashTable.Capacity = HashTableSize;
    }

    public static TNFFGridList Create(TNFFFile AOwner)
    {
      return new TNFFGridList(AOwner);
    }

    public TNFFGrid Last
    {
      get
      {
        // Throws on an empty list, since index -1 is out of range.
        return this[this.Count - 1];
      }
    }

    /// <summary>
    /// Never returns null. An unknown X/Y pair creates, registers and returns a new cell.
    /// </summary>
    public TNFFGrid GridCells(int X, int Y)
    {
      return InternalInsert(X, Y);
    }

    internal TNFFGrid InternalInsert(int X, int Y)
    {
      List<TNFFGrid> Lst = null;

      // Index is always below 13, so this pads at most once, with 13 null buckets, because Lst is
      // still null here.
      while (HashTable.Count <= Index(X, Y))
        HashTable.AddRange(Enumerable.Repeat(Lst, HashTableSize));

      Lst = HashTable[Index(X, Y)];
      if (Lst != null)
      {
        foreach (TNFFGrid LGrid in Lst)
        {
          if ((LGrid.GridIndexX == X) && (LGrid.GridIndexY == Y))
          {
            return LGrid;
          }
        }
      }

      if (Lst == null)
      {
        Lst = new List<TNFFGrid>();
        HashTable[Index(X, Y)] = Lst;
      }
      // The new cell goes into both the bucket and the list, so later lookups find it and
      // list-order walks include it.
      TNFFGrid NewGrid = TNFFGrid.Create(Owner, X, Y);
      Lst.Add(NewGrid);
      Add(NewGrid);
      return NewGrid;
    }

    public void SaveSurfacesAsTTMFiles(string Location, TNFFFile.CreateFileStreamFunc createFileFunc)
    {
      foreach (TNFFGrid LGrid in this)
      {
        LGrid.SaveSurfacesAsTTMFiles(Location, createFileFunc);
      }
    }

    public void ConstructSurfaceTTMs()
    {
      for (int i = 0; i < this.Count; i ++)
      {
        for (int j = 0; j < this[i].SurfaceFileCount; j ++)
        {
          this[i].GetSurfaceFile(j).ConstructTTMFromTriangleList();
        }
      }
    }

    internal void DumpToText(TTextDumpStream stream)
    {
       stream.WriteLine("{0}.Count = {1}", this.GetType().Name, this.Count);
       stream.Indent();

       foreach (TNFFGrid LGrid in this)
       {
         LGrid.DumpToText(stream);
       }

       stream.Unindent();
    }

    internal void SaveToNFFFile(string AFileName, TNFFFileVersions AFileVersion)
    {
      foreach (TNFFGrid LGrid in this)
      {
        // Each cell writes under a name built from the base name and its indices; for example,
        // cell (3,4) gets AFileName + "TSV: F3_4.SVD/".
        String CellFileName = AFileName + String.Format("TSV: F{0}_{1}", LGrid.GridIndexX, LGrid.GridIndexY) + ".SVD/";
        LGrid.WriteSurfaceFilesToDisk(CellFileName, AFileVersion);

        // Stops after the first cell that leaves the owner in an error state, so the remaining
        // cells are not written.
        if (Owner.FErrorStatus != TNFFErrorStatus.None)
          return;
      }
    }

    public bool HasData
    {
      get
      {
        foreach (TNFFGrid grid in this)
        {
          if (grid.HasData)
            return true;
        }

        return false;
      }
    }

    internal void RegisterStream(string AStreamName)
    {
      // The catch-all stream always goes to the line-work file of cell (0,0), creating that cell
      // if needed.
      if (AStreamName == "catch all")
      {
        GridCells(0, 0).LineWorkGridFile.LoadDataFromNFFStreamEx(AStreamName);
        return;
      }

      int X; int Y; int SurfaceIndex; bool IsSurface;

      // Names that fail to parse are skipped. For example, "3_4_2.TTM" loads surface 2 of cell
      // (3,4), while "3_4.SVD" loads the line work of cell (3,4).
      if (this.ParseStreamName(AStreamName, out X, out Y, out SurfaceIndex, out IsSurface))
      {
        if (IsSurface)
          GridCells(X, Y).GetSurfaceFile(SurfaceIndex).LoadDataFromNFFStreamEx(AStreamName);
        else
          GridCells(X, Y).LineWorkGridFile.LoadDataFromNFFStreamEx(AStreamName);
      }
    }

    internal void RegisterStreams(string AFileName)
    {
      // Version 1.0 and earlier are rejected before any stream is registered.
      if (Owner.FileVersion <= TNFFFileVersions.nffVersion1_0)
        throw new NotSupportedException("Unsupported NFF file version");

      for (int k = 0; k < Owner.StreamList.Count; k ++)
      {
        this.RegisterStream(Owner.StreamList[k].Name);
      }
    }

    private bool ParseFileName(ref String AName)
    {
      if (AName.Length == 0)
        return false;

      //Ensure case sensitivity and extension removal...
      AName = Path.GetFileName(AName).ToUpperInvariant();
      String Ext = Path.GetExtension(AName);
      // FENCE.SVD is excluded from the grid streams even though its extension qualifies.
      if (AName == ("FENCE".ToUpperInvariant() + ".SVD"))
        return false;
      if (Ext != ".TTM" && Ext != ".SVD")
        return false;

      if ("\\/:*?\"<>|".IndexOf(AName[0]) >= 0)
        return false;

      AName = Path.GetFileNameWithoutExtension(AName);

      return true;
    }

    private bool ParseIndex(ref String AName, out int AIndex)
    {
      // A missing part yields -1 but still succeeds, so names with fewer than three numeric parts
      // parse, with the trailing indices left at -1.
      if (String.IsNullOrEmpty(AName))
      {
        AIndex = -1;
        return true;
      }

      int k = AName.IndexOf('_');
      try
      {
        if (k >= 0)
        {
          // Consumes the leading number and its underscore, leaving the rest for the next call.
          AIndex = Int32.Parse(AName.Substring(0, k));
          AName = AName.Substring(k + 1);
        }
        else
        {
          AIndex = Int32.Parse(AName);
          AName = String.Empty;
        }
        return true;
      }
      catch (Exception)
      {
        AIndex = -1;
        return false;
      }
    }

    private bool ParseStreamName(String AName, out int AX, out int AY, out int ASurface, out bool AIsSurface)
    {
      AX = -1;
      AY = -1;
      ASurface = -1;
      AIsSurface = false;

      if (!this.ParseFileName(ref AName))
        return false;
      if (!this.ParseIndex(ref AName, out AX))
        return false;

      if (!this.ParseIndex(ref AName, out AY))
        return false;

      // Text after the third part is ignored; for example, "1_2_3_4" gives surface 3.
      if (!this.ParseIndex(ref AName, out ASurface))
        return false;

      // A surface is recognised only when both cell indices and the surface index are present.
      AIsSurface = (AX == -1 || AY == -1) ? false : (ASurface != -1);

      return true;
    }

    private bool ParseSurfaceIndex(String AName, out int ASurfaceIndex)
    {
      //The normal cutting plane has a 'LogicalName' of the form SURFACE_<nnnn>, where <nnnn> is the Surface Index...
      if (!AName.StartsWith(CNFFConstants.KSurfaceNamePrefix, StringComparison.Ordinal))
      {
        ASurfaceIndex = 0;
        return false;
      }
      else try
      {
        // Skips the prefix plus one separator character. Only a positive index counts as success.
        ASurfaceIndex = Int32.Parse(AName.Substring(CNFFConstants.KSurfaceNamePrefix.Length + 1));
        return ASurfaceIndex > 0;
      }
      catch
      {
        ASurfaceIndex = 0;
        return false;
      }
    }
  }
}
