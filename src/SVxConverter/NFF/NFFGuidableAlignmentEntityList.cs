/*
 * Puts a guidance ID and a header flags byte in front of the grid linework data of a guidance
 * alignment, writing and reading them in that order before the base class takes over, and prints
 * them ahead of the base dump. The list holds these alignments, runs a callback on each Add and
 * finds an alignment by its guidance ID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SVxConverter.NFF.Types;
using TTMLib;

namespace SVxConverter.NFF
{
	// A guidance alignment: the linework of one named guidance ID, kept in its own stream
	// "GridCellFile<ID>". Header flag 2 marks the main alignment.
	public class TNFFGuidableAlignmentEntity: TNFFGridLineworkFile
	{
		/// <summary>
		/// Stays -1 until an ID is assigned; SaveDataToNFFStream casts it to ushort, which turns -1
		/// into 65535.
		/// </summary>
		private int guidanceID = -1;
		private byte headerFlags;

		public int GuidanceID { get { return guidanceID; } set { guidanceID = value; } }
		public byte HeaderFlags { get { return headerFlags; } set { headerFlags = value; } }

		protected TNFFGuidableAlignmentEntity( object AOwner ): base( AOwner )
		{}

		public static TNFFGuidableAlignmentEntity Create( TNFFFile AOwner )
		{
			return new TNFFGuidableAlignmentEntity( AOwner );
		}

		internal override void SaveDataToNFFStream( Stream stream, int originX, int originY )
		{ stream.WriteWordToStream( (ushort)GuidanceID );
			stream.WriteByteToStream( HeaderFlags );
			base.SaveDataToNFFStream( stream, originX, originY );
		}

		internal override void LoadDataFromNFFStream( Stream stream, int srcDataStartPostion )
		{ GuidanceID  = stream.ReadWordFromStream();
			HeaderFlags = stream.ReadByteFromStream();
			base.LoadDataFromNFFStream( stream, srcDataStartPostion );
		}

		internal override void DumpToText( TTextDumpStream dumpStream, int originX, int originY )
		{ dumpStream.WriteLine( "{0}: GuidanceID = {1}; HeaderFlags = {2}", this.GetType().Name, GuidanceID, HeaderFlags );
			base.DumpToText( dumpStream, originX, originY );
		}
	}

	public class TNFFGuidableAlignmentEntityList: List<TNFFGuidableAlignmentEntity>
	{
		private TNFFFile owner;

		// Called for each alignment added
		public Action<TNFFGuidableAlignmentEntity> OnItemAdded;

		protected TNFFGuidableAlignmentEntityList(): base()
		{}

		public static TNFFGuidableAlignmentEntityList Create( TNFFFile AOwner )
		{
			return new TNFFGuidableAlignmentEntityList { owner = AOwner };
		}

		/// <summary>
		/// Hides List.Add with new, so OnItemAdded runs only when Add is called through this type;
		/// calls made through List&lt;T&gt;, AddRange or Insert don't run it.
		/// </summary>
		public new void Add( TNFFGuidableAlignmentEntity ee )
		{ base.Add( ee );
			if ( OnItemAdded != null )
				OnItemAdded( ee );
		}

		public TNFFGuidableAlignmentEntity Locate( int AGuidanceID )
		{
			// Skips null entries and returns the first match, or null when none matches.
			return this.FirstOrDefault( ee => ee != null && ee.GuidanceID == AGuidanceID );
		}
	}
}
