/*
 * Keeps one text label at a point, with an optional elevation, a height, a rotation and a font
 * style, and moves it between memory, a text dump and two binary layouts. In the NFF layout the
 * colour comes directly after the optional guidance ID, and elevation is present only when Is3D.
 * Height and rotation are stored as 32-bit floats and the text as a wide string. The other layout
 * keeps the full XYZ and uses doubles.
 */
using System;
using System.IO;
using TTMLib;
using SVxConverter.NFF.Types;
using SVxConverter.NFF.Utils;

namespace SVxConverter.NFF.Linework
{
	/// <summary>
	/// Text placed at (X, Y) with a height and a rotation in degrees.
	/// </summary>
	public class TNFFLineworkTextEntity : TNFFLineWorkEntity
	{
		public double X, Y;
		public double? Z;
		public string Text = string.Empty;
		public double Height;
		public double Rotation;
		public TFontStyles FontStyle;

		protected TNFFLineworkTextEntity()
		{
			FElementType = TNFFLineWorkElementType.kNFFLineWorkTextElement;
		}

		/// <summary>
		/// Parameterless factory that returns the base type; every field keeps its default, and
		/// Text is empty.
		/// </summary>
		internal static TNFFLineWorkEntity Create()
		{
			return new TNFFLineworkTextEntity();
		}

		/// <summary>
		/// FontStyle is not among the arguments and keeps its default.
		/// </summary>
		public static TNFFLineworkTextEntity Create(int AColour, double AX, double AY, double? AZ, string AText, double AHeight, double ARotation)
		{
			return new TNFFLineworkTextEntity { Colour = AColour, X = AX, Y = AY, Z = AZ, Text = AText, Height = AHeight, Rotation = ARotation };
		}

		public override void Assign(TNFFLineWorkEntity Entity)
		{
			base.Assign(Entity);
			// Entity must be a text entity; otherwise the fields below are read through a null
			// reference.
			TNFFLineworkTextEntity text = Entity as TNFFLineworkTextEntity;
			X = text.X;
			Y = text.Y;
			Z = text.Z;
			Text = text.Text;
			Height = text.Height;
			Rotation = text.Rotation;
			FontStyle = text.FontStyle;
		}

		public override void DumpToText(TTextDumpStream stream, double OriginX, double OriginY)
		{
			stream.WriteLine(this.GetType().Name);
			stream.Indent();
			try
			{
				stream.WriteColour(Colour);
				stream.WriteCoord(X, Y, OriginX, OriginY);
				if (Is3D)
					stream.WriteElevation(Z);
				stream.WriteLine(string.Format("Text = '{0}'; Height = {1}; Rotation = {2}; FontStyle = {3}", Text, Height, Rotation, FontStyle));
			}
			finally
			{
				stream.Unindent();
			}
		}

		public override void SaveToNFFStream(Stream stream, double OriginX, double OriginY, TNFFFileVersions FileVersion)
		{
			SaveHeaderToNFFStream(stream, FileVersion);
			if (GuidanceID != -1)
				StreamHelper.WriteWordToStream(stream, (ushort)GuidanceID);
			NFFUtils.WriteColourToStream(stream, (byte)Colour);
			StreamHelper.WriteByteToStream(stream, EntityFlags);
			NFFUtils.WriteCoordToStream(stream, X, Y, OriginX, OriginY);
			if (Is3D)
				NFFUtils.WriteElevationToStream(stream, Z);
			// Narrowed to float, so height and rotation may come back from the NFF layout with
			// fewer significant digits.
			StreamHelper.WriteSingleToStream(stream, (float)Height);
			StreamHelper.WriteSingleToStream(stream, (float)Rotation);
			StreamHelper.WriteByteToStream(stream, (byte)FontStyle);
			StreamHelper.WriteWideStringToStream(stream, Text);
		}

		public override void LoadFromNFFStream(Stream stream, double? OriginX, double? OriginY, bool HasGuidanceID, TNFFFileVersions FileVersion)
		{
			if (HasGuidanceID)
				GuidanceID = StreamHelper.ReadWordFromStream(stream);
			Colour = NFFUtils.ReadColourFromStream(stream);
			EntityFlags = StreamHelper.ReadByteFromStream(stream);
			NFFUtils.ReadCoordFromStream(stream, out X, out Y, OriginX, OriginY);
			Z = Is3D ? NFFUtils.ReadFixedPoint32FromStream(stream) : null;
			// A null from the reader becomes 0.
			Height = StreamHelper.ReadSingleFromStream(stream) ?? 0.0;
			Rotation = StreamHelper.ReadSingleFromStream(stream) ?? 0.0;
			FontStyle = (TFontStyles)StreamHelper.ReadByteFromStream(stream);
			Text = StreamHelper.ReadWideStringFromStream(stream);
		}

		public override void SaveToStream(Stream stream)
		{
			base.SaveToStream(stream);
			// Writes Z whether or not Is3D is set.
			NFFUtils.WriteXYZToStream(stream, X, Y, Z);
			StreamHelper.WriteDoubleToStream(stream, Height);
			StreamHelper.WriteDoubleToStream(stream, Rotation);
			StreamHelper.WriteByteToStream(stream, (byte)FontStyle);
			StreamHelper.WriteWideStringToStream(stream, Text);
		}

		public override void LoadFromStream(Stream stream)
		{
			base.LoadFromStream(stream);
			NFFUtils.ReadXYZFromStream(stream, out X, out Y, out Z);
			Height = StreamHelper.ReadDoubleFromStream(stream) ?? 0.0;
			Rotation = StreamHelper.ReadDoubleFromStream(stream) ?? 0.0;
			FontStyle = (TFontStyles)StreamHelper.ReadByteFromStream(stream);
			Text = StreamHelper.ReadWideStringFromStream(stream);
		}

		public override TNFFBoundingBox BoundingBox()
		{
			// A zero-size box at the anchor point; the extent of the text itself is not counted.
			return new TNFFBoundingBox(X, Y, X, Y);
		}

		public override bool HasValidHeight()
		{
			return ControlFlag_NullHeightAllowed || Z.HasValue;
		}
	}
}
