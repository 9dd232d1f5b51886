using System;
using SVxConverter.NFF.Types;

namespace SVxConverter.NFF
{
	// A reference surface: a named vertical offset
	public class TNFFNamedVerticalOffset
	{
		private int planetModelID;
		private double planetModelOffset;
		private string planetModelName = string.Empty;

		public int ID { get { return planetModelID; } set { planetModelID = value; } }
		public double Offset { get { return planetModelOffset; } set { planetModelOffset = value; } }
		public string Name { get { return planetModelName; } set { planetModelName = value; } }

		protected TNFFNamedVerticalOffset()
		{}

		public static TNFFNamedVerticalOffset Create()
		{
			return new TNFFNamedVerticalOffset();
		}

		public void DumpToText( TTextDumpStream stream )
		{
			stream.WriteLine( "{0}: ID = {1}; Offset = {2}; Name = {3}", this.GetType().Name, ID, Offset, Name );
		}
	}
}
