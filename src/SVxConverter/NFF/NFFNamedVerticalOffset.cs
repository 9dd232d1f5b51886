/*
 * Holds one reference surface as an ID, a vertical offset and a name, and prints them on one dump
 * line; instances come only from Create, since the constructor is protected.
 */
using System;
using SVxConverter.NFF.Types;

namespace SVxConverter.NFF
{
	// A reference surface: a named vertical offset
	public class TNFFNamedVerticalOffset
	{
		private int id;
		private double offset;
		private string name = string.Empty;

		public int ID { get { return id; } set { id = value; } }
		public double Offset { get { return offset; } set { offset = value; } }
		public string Name { get { return name; } set { name = value; } }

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
