using System;

namespace SVxConverter.NFF
{
// TNFFStreamInfo: name, offset and length of one stream of the file. Names are held upper case, as Locate expects.
public class TNFFStreamInfo
{
	private string FName;
	private int FOffset;
	private int FLength;
	public string Name
	{
		get
		{
			return FName;
		}
	}
	public int Offset
	{
		get
		{
			return FOffset;
		}
	}
	public int Length
	{
		get
		{
			return FLength;
		}
		set
		{
			FLength = value;
		}
	}
	/// <summary>
	/// The name is upper-cased here because Locate upper-cases its argument before comparing. A
	/// null AName throws. Only Length can change later.
	/// </summary>
	public static TNFFStreamInfo Create(string AName, int AOffset, int ALength)
	{
		var result = new TNFFStreamInfo
		{
			FName = AName.ToUpperInvariant(),
			FOffset = AOffset,
			FLength = ALength
		};
		return result;
	}
}
}
