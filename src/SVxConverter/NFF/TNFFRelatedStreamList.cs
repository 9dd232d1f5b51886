using System;
using System.Collections.Generic;
using System.IO;

namespace SVxConverter.NFF
{
// TNFFRelatedStream: a binary blob kept in the file under a moniker and a version
public class TNFFRelatedStream
{
	private string FMoniker;
	private int FVersion;
	/// <summary>
	/// Each related stream owns its own in-memory buffer, which starts empty.
	/// </summary>
	private MemoryStream FStream = new MemoryStream();
	public string Moniker
	{
		get
		{
			return FMoniker;
		}
	}
	public int Version
	{
		get
		{
			return FVersion;
		}
	}
	public Stream Stream
	{
		get
		{
			return FStream;
		}
	}
	/// <summary>
	/// Moniker and version can only be set here; both are read-only afterwards.
	/// </summary>
	public static TNFFRelatedStream Create(string AMoniker, int AVersion)
	{
		var result = new TNFFRelatedStream
		{
			FMoniker = AMoniker,
			FVersion = AVersion
		};
		return result;
	}
}
// TNFFRelatedStreamList
public class TNFFRelatedStreamList : List<TNFFRelatedStream>
{
	/// <summary>
	/// Use Create.
	/// </summary>
	protected TNFFRelatedStreamList()
	{
	}
	public static TNFFRelatedStreamList Create()
	{
		TNFFRelatedStreamList result = new TNFFRelatedStreamList();
		return result;
	}
	// Adds and returns a new related stream; null when no moniker is given
	public TNFFRelatedStream CreateNewRelatedStream(string AMoniker, int AVersion)
	{
		// A null or empty moniker adds nothing and yields null, so callers must check. Duplicate
		// monikers are not checked.
		if (string.IsNullOrEmpty(AMoniker))
		{
			return null;
		}
		TNFFRelatedStream result = TNFFRelatedStream.Create(AMoniker, AVersion);
		Add(result);
		return result;
	}
}
}
