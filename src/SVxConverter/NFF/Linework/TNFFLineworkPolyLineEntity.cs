/*
 * Keeps a polyline as an ordered list of vertices, each with X and Y and an optional elevation,
 * station and left and right cross slopes, and moves it between memory, a text dump and two binary
 * layouts. In the NFF layout (SaveToNFFStream, LoadFromNFFStream), a header, an optional guidance
 * ID, a byte, the colour, the flags and a bounding rectangle come ahead of a 16-bit vertex count.
 * After that, elevation is stored only when Is3D and cross slopes only when IsCrossSloped. The
 * other layout (SaveToStream, LoadFromStream) follows the base record with a 32-bit count and
 * always stores elevation and both slopes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TTMLib;
using SVxConverter.NFF.Types;
using SVxConverter.NFF.Utils;

namespace SVxConverter.NFF.Linework
{
	public class TNFFLineworkPolyLineVertexEntity
	{
		public double X, Y;
		/// <summary>
		/// Both loaders pass null for Station and neither save writes it, so a station is kept only
		/// when a polyline is copied through Assign.
		/// </summary>
		public double? Z, Station;
		public double? LeftCrossSlope, RightCrossSlope;
		public TNFFLineworkPolyLineEntity Parent;

		/// <summary>
		/// Leaves both cross slopes null; Assign and the loaders set them on the new vertex right
		/// after adding it.
		/// </summary>
		public static TNFFLineworkPolyLineVertexEntity Create(TNFFLineworkPolyLineEntity AParent, double AX, double AY, double? AZ, double? AStation)
		{
			return new TNFFLineworkPolyLineVertexEntity { Parent = AParent, X = AX, Y = AY, Z = AZ, Station = AStation };
		}
	}

	public class TNFFLineworkPolyLineEntity : TNFFGuidableLineworkEntity
	{
		/// <summary>
		/// Order matters: the first vertex is the start point and the last is the end point. The
		/// start and end accessors call First and Last, which throw InvalidOperationException on an
		/// empty list, while BoundingBox and ElementLength handle an empty list.
		/// </summary>
		public List<TNFFLineworkPolyLineVertexEntity> Vertices = new List<TNFFLineworkPolyLineVertexEntity>();

		protected TNFFLineworkPolyLineEntity()
		{
			FElementType = TNFFLineWorkElementType.kNFFLineWorkPolyLineElement;
		}

		public static TNFFLineworkPolyLineEntity Create()
		{
			return new TNFFLineworkPolyLineEntity();
		}

		public int VertexCount()
		{
			return Vertices.Count;
		}

		/// <summary>
		/// Replaces the vertices with new copies whose Parent is this polyline, so later edits to
		/// one polyline don't reach the other. Entity must be a polyline or a subclass, because its
		/// Vertices are read straight after an as cast.
		/// </summary>
		public override void Assign(TNFFLineWorkEntity Entity)
		{
			base.Assign(Entity);
			Vertices.Clear();
			foreach (var vertex in (Entity as TNFFLineworkPolyLineEntity).Vertices)
			{
				Vertices.Add(TNFFLineworkPolyLineVertexEntity.Create(this, vertex.X, vertex.Y, vertex.Z, vertex.Station));
				Vertices.Last().LeftCrossSlope = vertex.LeftCrossSlope;
				Vertices.Last().RightCrossSlope = vertex.RightCrossSlope;
			}
		}

		public override void DumpToText(TTextDumpStream stream, double OriginX, double OriginY)
		{
			stream.WriteLine(this.GetType().Name);
			stream.Indent();
			try
			{
				stream.WriteColour(Colour);
				TNFFBoundingBox BB = BoundingBox();
				stream.WriteRect(BB.MinX, BB.MinY, BB.MaxX, BB.MaxY, OriginX, OriginY);
				stream.WriteLine(string.Format("Number of vertices: {0}", Vertices.Count));
				foreach (var vertex in Vertices)
				{
					stream.WriteCoord(vertex.X, vertex.Y, OriginX, OriginY);
					if (Is3D)
						stream.WriteElevation(vertex.Z);
					if (IsCrossSloped)
						stream.WriteCrossSlopeInformation(vertex.LeftCrossSlope, vertex.RightCrossSlope);
				}
			}
			finally
			{
				stream.Unindent();
			}
		}

		public override void SaveToNFFStream(Stream stream, double OriginX, double OriginY, TNFFFileVersions FileVersion)
		{
			SaveHeaderToNFFStream(stream, FileVersion);
			// -1 means there is no guidance ID, and then the word is left out, so the reader has
			// to be told through HasGuidanceID whether to expect it.
			if (GuidanceID != -1)
				StreamHelper.WriteWordToStream(stream, (ushort)GuidanceID);
			// Constant byte; LoadFromNFFStream reads it back and discards it.
			StreamHelper.WriteByteToStream(stream, 1);
			NFFUtils.WriteColourToStream(stream, (byte)Colour);
			StreamHelper.WriteByteToStream(stream, EntityFlags);
			TNFFBoundingBox BB = BoundingBox();
			NFFUtils.WriteRectToStream(stream, BB.MinX, BB.MinY, BB.MaxX, BB.MaxY, OriginX, OriginY);
			// The count is written as an unsigned 16-bit word, so it reads back correctly only up
			// to 65535 vertices.
			StreamHelper.WriteWordToStream(stream, (ushort)Vertices.Count);
			foreach (var vertex in Vertices)
			{
				NFFUtils.WriteCoordToStream(stream, vertex.X, vertex.Y, OriginX, OriginY);
				if (Is3D)
					NFFUtils.WriteElevationToStream(stream, vertex.Z);
				if (IsCrossSloped)
					NFFUtils.WriteCrossSlopeInformationToStream(stream, vertex.LeftCrossSlope, vertex.RightCrossSlope);
			}
		}

		public override void LoadFromNFFStream(Stream stream, double? OriginX, double? OriginY, bool HasGuidanceID, TNFFFileVersions FileVersion)
		{
			double X, Y, XMin, YMin, XMax, YMax;
			// Declared outside the loop, so when IsCrossSloped is false every vertex gets null
			// slopes.
			double? LeftSlope = null, RightSlope = null;
			if (HasGuidanceID)
				GuidanceID = StreamHelper.ReadWordFromStream(stream);
			StreamHelper.ReadByteFromStream(stream);
			Colour = NFFUtils.ReadColourFromStream(stream);
			EntityFlags = StreamHelper.ReadByteFromStream(stream);
			// The stored rectangle is read only to move past it; BoundingBox is always recomputed
			// from the vertices.
			NFFUtils.ReadRectFromStream(stream, out XMin, out YMin, out XMax, out YMax, OriginX, OriginY);
			int NumberOfVertices = StreamHelper.ReadWordFromStream(stream);
			Vertices.Clear();
			for (int I = 0; I < NumberOfVertices; I++)
			{
				NFFUtils.ReadCoordFromStream(stream, out X, out Y, OriginX, OriginY);
				double? Z = Is3D ? NFFUtils.ReadFixedPoint32FromStream(stream) : null;
				if (IsCrossSloped)
					NFFUtils.ReadCrossSlopeInformationFromStream(stream, out LeftSlope, out RightSlope);
				Vertices.Add(TNFFLineworkPolyLineVertexEntity.Create(this, X, Y, Z, null));
				Vertices.Last().LeftCrossSlope = LeftSlope;
				Vertices.Last().RightCrossSlope = RightSlope;
			}
		}

		/// <summary>
		/// Writes elevation and both slopes for every vertex, whatever the flags say, but not
		/// Station; LoadFromStream reads the same fields in the same order.
		/// </summary>
		public override void SaveToStream(Stream stream)
		{
			base.SaveToStream(stream);
			StreamHelper.WriteIntegerToStream(stream, Vertices.Count);
			foreach (var vertex in Vertices)
			{
				NFFUtils.WriteXYZToStream(stream, vertex.X, vertex.Y, vertex.Z);
				StreamHelper.WriteDoubleToStream(stream, vertex.LeftCrossSlope);
				StreamHelper.WriteDoubleToStream(stream, vertex.RightCrossSlope);
			}
		}

		public override void LoadFromStream(Stream stream)
		{
			double X, Y;
			double? Z;
			base.LoadFromStream(stream);
			int count = StreamHelper.ReadIntegerFromStream(stream);
			Vertices.Clear();
			for (int I = 0; I < count; I++)
			{
				NFFUtils.ReadXYZFromStream(stream, out X, out Y, out Z);
				Vertices.Add(TNFFLineworkPolyLineVertexEntity.Create(this, X, Y, Z, null));
				Vertices.Last().LeftCrossSlope = StreamHelper.ReadDoubleFromStream(stream);
				Vertices.Last().RightCrossSlope = StreamHelper.ReadDoubleFromStream(stream);
			}
		}

		/// <summary>
		/// An empty polyline gives a default box; otherwise the box is the plan extent, e.g.
		/// vertices (1,5) and (4,2) give MinX 1, MinY 2, MaxX 4, MaxY 5. Elevations are ignored.
		/// </summary>
		public override TNFFBoundingBox BoundingBox()
		{
			if (Vertices.Count == 0)
				return new TNFFBoundingBox();
			return new TNFFBoundingBox(Vertices.Min(v => v.X), Vertices.Min(v => v.Y), Vertices.Max(v => v.X), Vertices.Max(v => v.Y));
		}

		public override bool HasValidHeight()
		{
			// All is true on an empty list, so a polyline with no vertices counts as having valid
			// heights.
			return ControlFlag_NullHeightAllowed || Vertices.All(v => v.Z.HasValue);
		}

		public override TXYZ GetStartPoint()
		{
			return new TXYZ(Vertices.First().X, Vertices.First().Y, Vertices.First().Z);
		}

		public override TXYZ GetEndPoint()
		{
			return new TXYZ(Vertices.Last().X, Vertices.Last().Y, Vertices.Last().Z);
		}

		public override void SetStartPoint(TXYZ Value)
		{
			// X and Y must be set on Value, since .Value throws on a null; Z may be null and is
			// copied as it is.
			Vertices.First().X = Value.X.Value;
			Vertices.First().Y = Value.Y.Value;
			Vertices.First().Z = Value.Z;
		}

		public override void SetEndPoint(TXYZ Value)
		{
			Vertices.Last().X = Value.X.Value;
			Vertices.Last().Y = Value.Y.Value;
			Vertices.Last().Z = Value.Z;
		}

		public override double? GetStartCrossSlope()
		{
			// Only the left slope is returned; SetStartCrossSlope keeps the right slope as its
			// negative.
			return Vertices.First().LeftCrossSlope;
		}

		public override double? GetEndCrossSlope()
		{
			return Vertices.Last().LeftCrossSlope;
		}

		/// <summary>
		/// Sets one crossfall across the line: 0.02 gives a left slope of 0.02 and a right slope of
		/// -0.02.
		/// </summary>
		public override void SetStartCrossSlope(double Value)
		{
			Vertices.First().LeftCrossSlope = Value;
			Vertices.First().RightCrossSlope = -Value;
		}

		public override void SetEndCrossSlope(double Value)
		{
			Vertices.Last().LeftCrossSlope = Value;
			Vertices.Last().RightCrossSlope = -Value;
		}

		public override void Reverse()
		{
			// After the reversal each vertex's left side is its old right side, so the slopes are
			// swapped as well.
			Vertices.Reverse();
			foreach (var vertex in Vertices)
				NFFGlobals.Swap(ref vertex.LeftCrossSlope, ref vertex.RightCrossSlope);
		}

		/// <summary>
		/// Plan length: the sum of 2D distances between consecutive vertices, with Z ignored. For
		/// example, (0,0), (3,4), (3,10) gives 5 + 6 = 11; fewer than two vertices give 0.
		/// </summary>
		public override double ElementLength()
		{
			double Result = 0.0;
			for (int I = 1; I < Vertices.Count; I++)
				Result += NFFGlobals.Hypot(Vertices[I].X - Vertices[I - 1].X, Vertices[I].Y - Vertices[I - 1].Y);
			return Result;
		}
	}

	public class TNFFLineworkSmoothedPolyLineEntity : TNFFLineworkPolyLineEntity
	{
		protected TNFFLineworkSmoothedPolyLineEntity()
		{
			FElementType = TNFFLineWorkElementType.kNFFLineWorkSmoothedPolyLineElement;
		}

		/// <summary>
		/// new hides the parent's Create, so this one returns the smoothed type.
		/// </summary>
		public static new TNFFLineworkSmoothedPolyLineEntity Create()
		{
			return new TNFFLineworkSmoothedPolyLineEntity();
		}
	}
}
