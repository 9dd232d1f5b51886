/*
 * Base of the NFF linework entities, holding the shared colour, guidance ID and flag fields, the
 * NFF element header byte, and a plain binary form of those fields. Subclasses write their body
 * after SaveHeaderToNFFStream. They read it in LoadFromNFFStream after the list has read the
 * header byte and stored it in HeaderFlags. The geometry accessors default to no point, no cross
 * slope, no reversal and zero length.
 */
using System;
using System.IO;
using TTMLib;
using SVxConverter.NFF.Types;

namespace SVxConverter.NFF.Linework
{
	/// <summary>
	/// Base of all linework entities. The element header byte holds the element type in its low
	/// four bits and the flags kNFFHasCrossSlope, kNFFHasHeight, kNFFHasStationing and kNFFHasGuidanceID.
	/// </summary>
	public abstract class TNFFLineWorkEntity
	{
		protected TNFFLineWorkElementType FElementType;

		public int Colour;
		/// <summary>
		/// -1 means no guidance ID; any other value sets the guidance ID flag when the header is
		/// saved.
		/// </summary>
		public int GuidanceID = -1;
		public byte EntityFlags;
		/// <summary>
		/// Can hold the whole header byte as read, type bits included; SaveHeaderToNFFStream keeps
		/// only its cross slope, height and stationing bits.
		/// </summary>
		public byte HeaderFlags;
		public bool ControlFlag_NullHeightAllowed;

		public TNFFLineWorkElementType ElementType
		{
			get { return FElementType; }
		}

		public bool Is3D
		{
			get { return (HeaderFlags & NFFConstants.kNFFHasHeight) != 0; }
			// Sets or clears only the height bit and leaves the other bits as they are.
			set { HeaderFlags = (byte)(value ? HeaderFlags | NFFConstants.kNFFHasHeight : HeaderFlags & ~NFFConstants.kNFFHasHeight); }
		}

		public bool IsCrossSloped
		{
			get { return (HeaderFlags & NFFConstants.kNFFHasCrossSlope) != 0; }
			set { HeaderFlags = (byte)(value ? HeaderFlags | NFFConstants.kNFFHasCrossSlope : HeaderFlags & ~NFFConstants.kNFFHasCrossSlope); }
		}

		public virtual void Assign(TNFFLineWorkEntity Entity)
		{
			Colour = Entity.Colour;
			GuidanceID = Entity.GuidanceID;
			EntityFlags = Entity.EntityFlags;
			HeaderFlags = Entity.HeaderFlags;
			ControlFlag_NullHeightAllowed = Entity.ControlFlag_NullHeightAllowed;
		}

		/// <summary>
		/// Writes the element header byte: type, height and cross slope flags, and the guidance ID flag.
		/// </summary>
		public void SaveHeaderToNFFStream(Stream stream, TNFFFileVersions FileVersion)
		{
			// The guidance ID flag is rebuilt from GuidanceID, not taken from HeaderFlags, so it
			// agrees with whether the subclass goes on to write an ID.
			int header = (int)FElementType | (HeaderFlags & (NFFConstants.kNFFHasCrossSlope | NFFConstants.kNFFHasHeight | NFFConstants.kNFFHasStationing));
			if (GuidanceID != -1)
				header |= NFFConstants.kNFFHasGuidanceID;
			StreamHelper.WriteByteToStream(stream, (byte)header);
		}

		public abstract void DumpToText(TTextDumpStream stream, double OriginX, double OriginY);

		public abstract void SaveToNFFStream(Stream stream, double OriginX, double OriginY, TNFFFileVersions FileVersion);

		public abstract void LoadFromNFFStream(Stream stream, double? OriginX, double? OriginY, bool HasGuidanceID, TNFFFileVersions FileVersion);

		/// <summary>
		/// Plain binary form: colour and guidance ID as integers, then the two flag bytes.
		/// LoadFromStream reads them in the same order, so overrides must call the base first on
		/// both sides.
		/// </summary>
		public virtual void SaveToStream(Stream stream)
		{
			StreamHelper.WriteIntegerToStream(stream, Colour);
			StreamHelper.WriteIntegerToStream(stream, GuidanceID);
			StreamHelper.WriteByteToStream(stream, EntityFlags);
			StreamHelper.WriteByteToStream(stream, HeaderFlags);
		}

		public virtual void LoadFromStream(Stream stream)
		{
			Colour = StreamHelper.ReadIntegerFromStream(stream);
			GuidanceID = StreamHelper.ReadIntegerFromStream(stream);
			EntityFlags = StreamHelper.ReadByteFromStream(stream);
			HeaderFlags = StreamHelper.ReadByteFromStream(stream);
		}

		public abstract TNFFBoundingBox BoundingBox();

		/// <summary>
		/// Base entities always report a valid height; subclasses may override this.
		/// </summary>
		public virtual bool HasValidHeight()
		{
			return true;
		}

		public virtual TXYZ GetStartPoint()
		{
			return null;
		}

		public virtual TXYZ GetEndPoint()
		{
			return null;
		}

		public virtual void SetStartPoint(TXYZ Value)
		{
		}

		public virtual void SetEndPoint(TXYZ Value)
		{
		}

		public virtual double? GetStartCrossSlope()
		{
			return null;
		}

		public virtual double? GetEndCrossSlope()
		{
			return null;
		}

		public virtual void SetStartCrossSlope(double Value)
		{
		}

		public virtual void SetEndCrossSlope(double Value)
		{
		}

		public virtual void Reverse()
		{
		}

		public virtual double ElementLength()
		{
			return 0.0;
		}
	}

	/// <summary>
	/// A linework entity that can belong to a guidance alignment (GuidanceID other than -1).
	/// </summary>
	public abstract class TNFFGuidableLineworkEntity : TNFFLineWorkEntity
	{
	}
}
