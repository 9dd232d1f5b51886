/*
 * Holds one surface's name, ID, reference surface ID, flag byte and boundary linework. Each
 * surface is created against an owning file, and that file's version decides how much DumpToText
 * prints.
 */
using System;
using System.IO;
using TTMLib;
using SVxConverter.NFF.Linework;
using SVxConverter.NFF.Types;

namespace SVxConverter.NFF
{
// TNFFSurface
public class TNFFSurface : IDisposable
{
	private TNFFFile FOwner;
	private string FName;
	private int FID;
	private int FReferenceSurfaceID;
	private TNFFGridLineworkFile FBoundary;
	private byte FFlags;
	public string Name
	{
		get
		{
			return FName;
		}
		set
		{
			FName = value;
		}
	}
	public int ID
	{
		get
		{
			return FID;
		}
		set
		{
			FID = value;
		}
	}
	public int ReferenceSurfaceID
	{
		get
		{
			return FReferenceSurfaceID;
		}
		set
		{
			FReferenceSurfaceID = value;
		}
	}
	public TNFFGridLineworkFile Boundary
	{
		get
		{
			return FBoundary;
		}
		internal set
		{
			FBoundary = value;
		}
	}
	public byte Flags
	{
		get
		{
			return FFlags;
		}
		set
		{
			FFlags = value;
		}
	}
	public static TNFFSurface Create(TNFFFile AOwner)
	{
		// A new surface starts with an empty name, both IDs at -1, flags at 0 and its own boundary
		// tied to the same owner. The other overloads add the name, then the IDs and flags, on top
		// of this.
		var result = new TNFFSurface
		{
			FOwner = AOwner,
			// 'Default' state for a TNFFSurface. -1 indicates not found.
			Name = string.Empty,
			ID = -1,
			ReferenceSurfaceID = -1,
			Boundary = TNFFGridLineworkFile.Create(AOwner)
		};
		return result;
	}
	public static TNFFSurface Create(TNFFFile AOwner, string AName)
	{
		var result = Create(AOwner);
		result.Name = AName;
		return result;
	}
	public static TNFFSurface Create(TNFFFile AOwner, string AName, int AID, int AReferenceSurfaceID, byte AFlags)
	{
		var result = Create(AOwner, AName);
		result.ID = AID;
		result.ReferenceSurfaceID = AReferenceSurfaceID;
		result.Flags = AFlags;
		return result;
	}
	/// <summary>
	/// Clearing Boundary makes a second call do nothing. DumpToText reads Boundary.Entities for
	/// Drop53169-or-later files, so it needs Boundary to still be set.
	/// </summary>
	public void Dispose()
	{
		if (Boundary != null)
		{
			Boundary.Dispose();
			Boundary = null;
		}
	}
	internal void DumpToText(TTextDumpStream dumpStream)
	{
		string text = $"{GetType().Name}: SurfaceID = {ID}; ReferenceSurfaceID = {ReferenceSurfaceID}; Name = {Name}";
		if (FOwner.FileVersion >= TNFFFileVersions.Drop53169)
		{
			text += $"\n    Flags = {Flags}; Boundary.Count = {Boundary.Entities.Count}";
		}
		dumpStream.WriteLine(text);
	}
}
}
