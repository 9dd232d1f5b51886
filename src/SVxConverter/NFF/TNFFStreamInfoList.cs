/*
 * Keeps the directory of named streams in an NFF file as a list of name, offset and length
 * entries, and reads or writes it as an NDIR block. Both load and save put the list into ordinal
 * name order, with any *BOOKMARK* entry moved to the front.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SVxConverter.NFF.Types;
using TTMLib;

namespace SVxConverter.NFF
{
// TNFFStreamInfoList
public class TNFFStreamInfoList : List<TNFFStreamInfo>
{
	protected class TNFFStreamInfoComparer : IComparer<TNFFStreamInfo>
	{
		public int Compare(TNFFStreamInfo lhs, TNFFStreamInfo rhs)
		{
			// The comparison is ordinal, so culture never affects the order, and uppercase sorts
			// before lowercase; for example "Zeta" comes before "alpha".
			return string.Compare(lhs.Name, rhs.Name, StringComparison.Ordinal);
		}
	}
	protected TNFFStreamInfoList()
	{
	}
	public static TNFFStreamInfoList Create()
	{
		TNFFStreamInfoList result = new TNFFStreamInfoList();
		return result;
	}
	// Copy of TNFFStreamInfo's from a list to a stream
	internal void SaveToStream(TNFFFileVersions fileVersion, Stream stream)
	{
		TNFFDirectoryStreamHeader header = new TNFFDirectoryStreamHeader();
		header.MajicNumber.InitFromMagicNumber("NDIR");
		header.SaveToStream(stream);
		StreamHelper.WriteIntegerToStream(stream, Count);
		// The count is written before sorting and the entries after it, so a save leaves the list
		// itself reordered.
		Sort();
		// Write all the data out te stream
		for (int i = 0; i < Count; i++)
		{
			StreamHelper.WriteWideStringToStream(stream, this[i].Name);
			StreamHelper.WriteIntegerToStream(stream, this[i].Offset);
			StreamHelper.WriteIntegerToStream(stream, this[i].Length);
		}
	}
	// Copy of TNFFStreamInfos from a stream to a list
	internal void LoadFromStream(TNFFFileVersions fileVersion, Stream stream)
	{
		TNFFDirectoryStreamHeader header = new TNFFDirectoryStreamHeader();
		header.LoadFromStream(stream);
		if (header.MajicNumber.ToString() != "NDIR")
		{
			throw new BadImageFormatException("Stream has no NDIR");
		}
		if (fileVersion < TNFFFileVersions.Drop53169)
		{
			throw new NotSupportedException("Cannot support Stream Directories prior to Drop53169");
		}
		int offset = 0;
		int length = 0;
		int count = StreamHelper.ReadIntegerFromStream(stream);
		try
		{
			for (int i = 0; i < count; i++)
			{
				string name = StreamHelper.ReadWideStringFromStream(stream);
				offset = StreamHelper.ReadIntegerFromStream(stream);
				length = StreamHelper.ReadIntegerFromStream(stream);
				// Entries are appended to whatever the list already holds, and nothing is cleared
				// first.
				Add(TNFFStreamInfo.Create(name, offset, length));
			}
		}
		catch (Exception)
		{
			throw;
		}
		Sort();
	}
	protected void Sort()
	{
		TNFFStreamInfoComparer comparer = new TNFFStreamInfoComparer();
		Sort(comparer);
		// Locate checks index 0 for the bookmark first and then scans the whole list, so it finds
		// the entry wherever the ordinal sort placed it.
		TNFFStreamInfo bookmark = Locate("*BOOKMARK*");
		if (bookmark != null)
		{
			Remove(bookmark);
			Insert(0, bookmark);
		}
	}
	public TNFFStreamInfo First
	{
		get
		{
			return this[0];
		}
	}
	public TNFFStreamInfo Last
	{
		get
		{
			return this[Count - 1];
		}
	}
	public TNFFStreamInfo Locate(string Filename)
	{
		if (Count == 0)
		{
			return null;
		}
		// Only the argument is uppercased, and stored names are compared exactly as they are, so a
		// stored name with lowercase letters never matches.
		Filename = Filename.ToUpperInvariant();
		if ("*BOOKMARK*".ToUpperInvariant() == Filename)
		{
			if (this[0].Name == Filename)
			{
				return this[0];
			}
		}
		if (this.Any(x => x.Name == Filename))
		{
			return this.FirstOrDefault(x => x.Name == Filename);
		}
		return null;
	}
}
}
