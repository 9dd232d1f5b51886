/*
 * Holds named vertical offsets and moves them to and from a binary stream as a ushort count
 * followed by, per entry, a word ID, a double offset and a wide string name. LoadFromStream and
 * SaveToStream use that same field order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SVxConverter.NFF.Types;
using TTMLib;

namespace SVxConverter.NFF
{
	public class TNFFVerticalOffsetList: List<TNFFNamedVerticalOffset>
	{
		protected TNFFVerticalOffsetList(): base()
		{}

		public static TNFFVerticalOffsetList Create()
		{
			return new TNFFVerticalOffsetList();
		}

		public void DumpToText( TTextDumpStream stream )
		{ stream.WriteLine( "{0} ({1})", this.GetType().Name, this.Count );

			stream.Indent();
			foreach( var ee in this )
				ee.DumpToText( stream );
			stream.Unindent();
		}

		/// <summary>
		/// Appends to any entries already in the list rather than replacing them.
		/// </summary>
		public void LoadFromStream( Stream stream )
		{ ushort count = stream.ReadWordFromStream();
			for ( int ii = 0; ii < count; ++ii )
			{ var ev = TNFFNamedVerticalOffset.Create();
				ev.ID     = stream.ReadWordFromStream();
				ev.Offset = stream.ReadDoubleFromStream().Value;
				ev.Name	  = stream.ReadWideStringFromStream();
				base.Add( ev );
			}
		}

		public TNFFNamedVerticalOffset Locate( string AName )
		{ 
			return this.FirstOrDefault( ee => String.Compare( ee.Name, AName, StringComparison.CurrentCultureIgnoreCase ) == 0 );
		}

		public void SaveToStream( Stream stream )
		{ stream.WriteWordToStream( (ushort)this.Count );
			for ( int ii = 0; ii < this.Count; ++ii )
			{ stream.WriteWordToStream( (ushort)this[ii].ID );
				stream.WriteDoubleToStream( this[ii].Offset );
				stream.WriteWideStringToStream( this[ii].Name );
			}
		}

		public TNFFNamedVerticalOffset Last
		{
			// Needs at least one entry in the list.
			get { return this[this.Count-1]; }
		}
	}
}
