/*
 * Stores a file's surfaces and reads or writes them as a 16-bit count followed by one record per
 * surface: flags, ID, reference ID and name. Add gives any surface whose ID is -1 the next free
 * number, and Locate finds surfaces by exact name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TTMLib;
using SVxConverter.NFF.Linework;
using SVxConverter.NFF.Types;

namespace SVxConverter.NFF
{
// TNFFSurfaceList
public class TNFFSurfaceList : List<TNFFSurface>
{
	private TNFFFile FOwner;
	// Deserialise the contents of Stream into Self. Stream Identifier should already have been read. No directories are used
	public void LoadFromStream(Stream stream)
	{
		ushort count = StreamHelper.ReadWordFromStream(stream);
		for (int i = 0; i < count; i++)
		{
			TNFFSurface surface = TNFFSurface.Create(FOwner);
			surface.Flags = StreamHelper.ReadByteFromStream(stream);
			surface.ID = StreamHelper.ReadWordFromStream(stream);
			// The reference ID is read back as a signed 16-bit value, so a -1 written as 65535
			// returns as -1. The ID is read unsigned, so it is never -1 and Add keeps it
			// unchanged.
			surface.ReferenceSurfaceID = (short)StreamHelper.ReadWordFromStream(stream);
			surface.Name = StreamHelper.ReadWideStringFromStream(stream);
			Add(surface);
		}
	}
	// Saves the contents of Self to a stream. Stream caller must have set Stream Identifier. No directories are used
	public void SaveToStream(Stream stream)
	{
		StreamHelper.WriteWordToStream(stream, (ushort)Count);
		using (var enumerator = GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				var surface = enumerator.Current;
				StreamHelper.WriteByteToStream(stream, surface.Flags);
				StreamHelper.WriteWordToStream(stream, (ushort)surface.ID);
				StreamHelper.WriteWordToStream(stream, (ushort)surface.ReferenceSurfaceID);
				StreamHelper.WriteWideStringToStream(stream, surface.Name);
			}
		}
	}
	public static TNFFSurfaceList Create(TNFFFile AOwner)
	{
		var result = new TNFFSurfaceList
		{
			FOwner = AOwner
		};
		return result;
	}
	public TNFFSurface First
	{
		get
		{
			return this[0];
		}
	}
	public TNFFSurface Last
	{
		get
		{
			return this[Count - 1];
		}
	}
	public TNFFSurface Locate(string AName)
	{
		return this.FirstOrDefault(x => string.Compare(AName, x.Name, StringComparison.Ordinal) == 0);
	}
	public new void Add(TNFFSurface surface)
	{
		if (surface.ID == -1)
		{
			// For example, with IDs 0 and 3 present the new surface gets 4, and an empty list
			// starts at 0. Because this method hides the base one, it runs only when called
			// through TNFFSurfaceList, not through a List<TNFFSurface> reference.
			surface.ID = (Count == 0) ? 0 : this.Max(x => x.ID) + 1;
		}
		base.Add(surface);
	}
	internal void DumpToText(TTextDumpStream dumpStream)
	{
		string header = $"{GetType().Name} with {Count} Entries";

		dumpStream.WriteLine(header);
		dumpStream.Indent();
		for (int i = 0; i < Count; i++)
		{
			this[i].DumpToText(dumpStream);
		}
		dumpStream.Unindent();
	}
}
}
