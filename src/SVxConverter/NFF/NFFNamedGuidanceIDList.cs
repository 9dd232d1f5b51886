/*
 * Keeps the list of named guidance IDs, each tying an ID, a name and an alignment type to a
 * guidance alignment object. The two setters keep the alignment's GuidanceID equal to the entry's
 * ID, whichever of them is set first. The list stores itself as a 16-bit count followed, for each
 * entry, by the ID as a 16-bit word, the type as a byte and the name as a wide string. It finds
 * and sorts entries by ID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SVxConverter.NFF.Types;
using TTMLib;

namespace SVxConverter.NFF
{
	// A named guidance ID, linking a name and an alignment type to a guidance alignment. The alignment's
	// GuidanceID follows the ID.
	public class TNFFNamedGuidanceID
	{
		private int id;
		private string name = string.Empty;
		private TTMGuidanceAlignmentType guidanceAlignmentType;
		private TNFFGuidableAlignmentEntity guidanceAlignment;

		public int ID
		{
			get { return id; }
			set
			{ id = value;
				if ( guidanceAlignment != null )
					guidanceAlignment.GuidanceID = value;
			}
		}

		public string Name { get { return name; } set { name = value; } }
		public TTMGuidanceAlignmentType GuidanceAlignmentType { get { return guidanceAlignmentType; } set { guidanceAlignmentType = value; } }

		public TNFFGuidableAlignmentEntity GuidanceAlignment
		{
			get { return guidanceAlignment; }
			set
			{ guidanceAlignment = value;
				if ( value != null )
					value.GuidanceID = id;
			}
		}

		public static TNFFNamedGuidanceID Create()
		{
			return new TNFFNamedGuidanceID();
		}

		public void DumpToText( TTextDumpStream stream )
		{
			stream.WriteLine( "{0}: ID = {1}; Type = {2}; Name = {3}", this.GetType().Name, ID, GuidanceAlignmentType, Name );
		}
	}

	public class TNFFNamedGuidanceIDList: List<TNFFNamedGuidanceID>
	{
		protected TNFFNamedGuidanceIDList(): base()
		{}

		public static TNFFNamedGuidanceIDList Create()
		{
			return new TNFFNamedGuidanceIDList();
		}

		public void DumpToText( TTextDumpStream stream )
		{ stream.WriteLine( "{0} ({1})", this.GetType().Name, this.Count );

			stream.Indent();
			foreach( var ee in this )
				ee.DumpToText( stream );
			stream.Unindent();
		}

		/// <summary>
		/// Appends to any entries already present rather than replacing them; the new entries have
		/// no alignment attached.
		/// </summary>
		public void LoadFromStream( Stream stream )
		{ ushort count = stream.ReadWordFromStream();
			for ( int ii = 0; ii < count; ++ii )
			{ var ev = TNFFNamedGuidanceID.Create();
				ev.ID                    = stream.ReadWordFromStream();
				ev.GuidanceAlignmentType = (TTMGuidanceAlignmentType)stream.ReadByteFromStream();
				ev.Name                  = stream.ReadWideStringFromStream();
				base.Add( ev );
			}
		}

		public void SaveToStream( Stream stream )
		{ stream.WriteWordToStream( (ushort)this.Count );
			for ( int ii = 0; ii < this.Count; ++ii )
			{ stream.WriteWordToStream( (ushort)this[ii].ID );
				stream.WriteByteToStream( (byte)this[ii].GuidanceAlignmentType );
				stream.WriteWideStringToStream( this[ii].Name );
			}
		}

		public TNFFNamedGuidanceID Locate( int AID )
		{
			// With duplicate IDs the earliest entry wins; no match gives null.
			return this.FirstOrDefault( ee => ee.ID == AID );
		}

		public void SortByID()
		{
			// List.Sort is not stable, so entries with equal IDs may change order.
			Sort( ( A, B ) => A.ID.CompareTo( B.ID ) );
		}
	}
}
