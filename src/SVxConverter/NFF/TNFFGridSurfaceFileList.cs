/*
 * Keeps the surface files of one grid in list order, so each can be saved under a name built from
 * its position in the list and written to a text dump for debugging.
 */
using System;
using System.Collections.Generic;
using SVxConverter.NFF.Types;
using System.IO;
using SVxConverter.NFF.Utils;

namespace SVxConverter.NFF
{
  public class TNFFGridSurfaceFileList : List<TNFFGridSurfaceFile>
  {
    internal void SaveAll(String path, int OriginX, int OriginY, int RecordPerFileLimit, int FileFlags,
      TNFFFileVersions FileVersion)
    {
      for (int i = 0; i < Count; i += 1)
      {
        // The index is padded to four digits: path "out/" with i = 3 gives "out/0003.sff".
        String FileName = String.Format("{0}{1:0000}.sff", path, i);

        // Calling GridCellFileName with two arguments also stores the returned name in the
        // surface, and its text dump shows that name.
        this[i].SaveDataToNFFStreamEx(Path.Combine(FileName, (this[i].GridCellFileName(OriginX, OriginY))), RecordPerFileLimit, FileFlags);
      }
    }

    public TNFFGridSurfaceFile Last
    {
      // On an empty list the index is -1, so the List indexer throws ArgumentOutOfRangeException.
      get { return this[this.Count - 1]; }
    }

    // A method to dump the content of the grid file along with all its constituent surfaces to a text file...
    // for debugging...
    public void DumpToText(TTextDumpStream stream, int originX, int originY)
    {
      stream.WriteLine("//{0} Count {1}", this.GetType().Name, Count);
      stream.Indent();

      for (int i = 0; i < Count; i += 1)
      {
        this[i].DumpToText(stream, originX, originY);
      }

      stream.Unindent();
    }

    internal static TNFFGridSurfaceFileList Create()
    {
      return new TNFFGridSurfaceFileList();
    }
  }
}
