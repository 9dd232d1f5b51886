/*
 * Arc linework entity: a line entity's end points, heights and cross slopes plus a centre, a
 * direction and a single-point flag. The end points' angles about the centre give start and end
 * angles in degrees within [0, 360), and the radius comes from the start point. The included
 * angle, bounding box and length all build on these values. The NFF form holds the header,
 * optional guidance ID, colour, flags, points and an arc flag byte. The plain binary form adds the
 * centre and arc flags after what the base writes.
 */
using System;
using System.IO;
using TTMLib;
using SVxConverter.NFF.Types;
using SVxConverter.NFF.Utils;

namespace SVxConverter.NFF.Linework
{
	/// <summary>
	/// Arc from (X1, Y1) to (X2, Y2) about (CX, CY): the line's end points, heights and cross slopes with a
	/// centre and a direction. Angles are in degrees, measured as the maths angle.
	/// </summary>
	public class TNFFLineworkArcEntity : TNFFLineworkLineEntity
	{
		public double CX, CY, CZ;
		public bool WasClockWise;
		public bool SingleArcEdgePoint;

		protected TNFFLineworkArcEntity()
		{
			FElementType = TNFFLineWorkElementType.kNFFLineWorkArcElement;
		}

		internal static new TNFFLineWorkEntity Create()
		{
			return new TNFFLineworkArcEntity();
		}

		public static TNFFLineworkArcEntity Create(int AColour, double AX1, double AY1, double? AZ1, double AX2, double AY2, double? AZ2,
			double ACX, double ACY, double ACZ, bool AClockwise, bool ASingleArcEdgePoint)
		{
			return new TNFFLineworkArcEntity
			{
				Colour = AColour, X1 = AX1, Y1 = AY1, Z1 = AZ1, X2 = AX2, Y2 = AY2, Z2 = AZ2,
				CX = ACX, CY = ACY, CZ = ACZ, WasClockWise = AClockwise, SingleArcEdgePoint = ASingleArcEdgePoint
			};
		}

		public void GetStartEndAnglesRadius(out double StartAngle, out double EndAngle, out double Radius)
		{
			StartAngle = Angle(X1, Y1);
			EndAngle = Angle(X2, Y2);
			// The radius comes from the start point only, so an end point off the circle does not
			// change it.
			Radius = NFFGlobals.Hypot(X1 - CX, Y1 - CY);
		}

		private double Angle(double X, double Y)
		{
			double Result = Math.Atan2(Y - CY, X - CX) * 180.0 / Math.PI;
			// Atan2 gives -180 to 180 and negatives are moved up, so a point straight below the
			// centre gives 270, not -90.
			return Result < 0.0 ? Result + 360.0 : Result;
		}

		/// <summary>
		/// The angle swept from start to end in degrees; 360 for a full circle.
		/// </summary>
		public double IncludedAngle()
		{
			double StartAngle, EndAngle, Radius;
			GetStartEndAnglesRadius(out StartAngle, out EndAngle, out Radius);
			double Result = NFFUtils.CalcIncludedAngle(StartAngle, EndAngle, WasClockWise);
			// When SingleArcEdgePoint is set and the computed sweep is 0, the arc counts as a full
			// circle.
			return (SingleArcEdgePoint && Result == 0.0) ? 360.0 : Result;
		}

		public override void Assign(TNFFLineWorkEntity Entity)
		{
			base.Assign(Entity);
			// Precondition: Entity is an arc; otherwise arc is null and reading its centre throws
			// a NullReferenceException.
			TNFFLineworkArcEntity arc = Entity as TNFFLineworkArcEntity;
			CX = arc.CX; CY = arc.CY; CZ = arc.CZ;
			WasClockWise = arc.WasClockWise;
			SingleArcEdgePoint = arc.SingleArcEdgePoint;
		}

		public override void DumpToText(TTextDumpStream stream, double OriginX, double OriginY)
		{
			stream.WriteLine(this.GetType().Name);
			stream.Indent();
			try
			{
				stream.WriteColour(Colour);
				stream.WriteCoord(X1, Y1, OriginX, OriginY);
				if (Is3D)
					stream.WriteElevation(Z1);
				stream.WriteCoord(X2, Y2, OriginX, OriginY);
				if (Is3D)
					stream.WriteElevation(Z2);
				stream.WriteCoord(CX, CY, OriginX, OriginY, "Centre=");
				stream.WriteLine(string.Format("Clockwise = {0}; SingleArcEdgePoint = {1}", WasClockWise, SingleArcEdgePoint));
			}
			finally
			{
				stream.Unindent();
			}
		}

		/// <summary>
		/// Writes the header, then the body in exactly the order LoadFromNFFStream reads it, with
		/// the guidance ID as a 16-bit word.
		/// </summary>
		public override void SaveToNFFStream(Stream stream, double OriginX, double OriginY, TNFFFileVersions FileVersion)
		{
			SaveHeaderToNFFStream(stream, FileVersion);
			if (GuidanceID != -1)
				StreamHelper.WriteWordToStream(stream, (ushort)GuidanceID);
			// A constant byte of 1 follows the guidance ID; LoadFromNFFStream reads it and
			// discards it.
			StreamHelper.WriteByteToStream(stream, 1);
			NFFUtils.WriteColourToStream(stream, (byte)Colour);
			StreamHelper.WriteByteToStream(stream, EntityFlags);
			NFFUtils.WriteCoordToStream(stream, X1, Y1, OriginX, OriginY);
			if (Is3D)
				NFFUtils.WriteElevationToStream(stream, Z1);
			if (IsCrossSloped)
				NFFUtils.WriteCrossSlopeInformationToStream(stream, StartLeftCrossSlope, StartRightCrossSlope);
			NFFUtils.WriteCoordToStream(stream, X2, Y2, OriginX, OriginY);
			if (Is3D)
				NFFUtils.WriteElevationToStream(stream, Z2);
			if (IsCrossSloped)
				NFFUtils.WriteCrossSlopeInformationToStream(stream, EndLeftCrossSlope, EndRightCrossSlope);
			NFFUtils.WriteCoordToStream(stream, CX, CY, OriginX, OriginY);
			if (Is3D)
				NFFUtils.WriteElevationToStream(stream, CZ);
			// Arc flag byte: bit 0 is clockwise and bit 1 is single arc edge point; both load
			// methods decode the same bits.
			StreamHelper.WriteByteToStream(stream, (byte)((WasClockWise ? 1 : 0) | (SingleArcEdgePoint ? 2 : 0)));
		}

		public override void LoadFromNFFStream(Stream stream, double? OriginX, double? OriginY, bool HasGuidanceID, TNFFFileVersions FileVersion)
		{
			if (HasGuidanceID)
				GuidanceID = StreamHelper.ReadWordFromStream(stream);
			StreamHelper.ReadByteFromStream(stream);
			Colour = NFFUtils.ReadColourFromStream(stream);
			EntityFlags = StreamHelper.ReadByteFromStream(stream);
			NFFUtils.ReadCoordFromStream(stream, out X1, out Y1, OriginX, OriginY);
			// Heights and cross slopes are present only when the header flags say so, which
			// matches the save order.
			Z1 = Is3D ? NFFUtils.ReadFixedPoint32FromStream(stream) : null;
			if (IsCrossSloped)
				NFFUtils.ReadCrossSlopeInformationFromStream(stream, out StartLeftCrossSlope, out StartRightCrossSlope);
			NFFUtils.ReadCoordFromStream(stream, out X2, out Y2, OriginX, OriginY);
			Z2 = Is3D ? NFFUtils.ReadFixedPoint32FromStream(stream) : null;
			if (IsCrossSloped)
				NFFUtils.ReadCrossSlopeInformationFromStream(stream, out EndLeftCrossSlope, out EndRightCrossSlope);
			NFFUtils.ReadCoordFromStream(stream, out CX, out CY, OriginX, OriginY);
			// The centre height falls back to 0 when it is not stored or the read gives no value.
			CZ = Is3D ? NFFUtils.ReadFixedPoint32FromStream(stream) ?? 0.0 : 0.0;
			byte ArcFlags = StreamHelper.ReadByteFromStream(stream);
			WasClockWise = (ArcFlags & 1) != 0;
			SingleArcEdgePoint = (ArcFlags & 2) != 0;
		}

		public override void SaveToStream(Stream stream)
		{
			base.SaveToStream(stream);
			NFFUtils.WriteXYZToStream(stream, CX, CY, CZ);
			StreamHelper.WriteByteToStream(stream, (byte)((WasClockWise ? 1 : 0) | (SingleArcEdgePoint ? 2 : 0)));
		}

		public override void LoadFromStream(Stream stream)
		{
			double? Z;
			base.LoadFromStream(stream);
			// The stored centre height may be absent, in which case it loads as 0.
			NFFUtils.ReadXYZFromStream(stream, out CX, out CY, out Z);
			CZ = Z ?? 0.0;
			byte ArcFlags = StreamHelper.ReadByteFromStream(stream);
			WasClockWise = (ArcFlags & 1) != 0;
			SingleArcEdgePoint = (ArcFlags & 2) != 0;
		}

		/// <summary>
		/// The box of the end points and of the quadrant points the arc passes.
		/// </summary>
		public override TNFFBoundingBox BoundingBox()
		{
			double StartAngle, EndAngle, Radius;
			GetStartEndAnglesRadius(out StartAngle, out EndAngle, out Radius);
			double Sweep = IncludedAngle();
			TNFFBoundingBox Result = NFFLinework.ExtendBoundingBox(NFFLinework.NFFBoundingBox(X1, Y1, X1, Y1), X2, Y2);
			for (int Quadrant = 0; Quadrant < 4; Quadrant++)
			{
				// A quadrant point at 0, 90, 180 or 270 degrees extends the box when
				// CalcIncludedAngle, in the arc's direction from the start, reaches it within the
				// arc's sweep.
				if (NFFUtils.CalcIncludedAngle(StartAngle, Quadrant * 90.0, WasClockWise) <= Sweep)
					Result = NFFLinework.ExtendBoundingBox(Result, CX + Radius * Math.Cos(Quadrant * Math.PI / 2), CY + Radius * Math.Sin(Quadrant * Math.PI / 2));
			}
			return Result;
		}

		public override void Reverse()
		{
			base.Reverse();
			WasClockWise = !WasClockWise;
		}

		public override double ElementLength()
		{
			double StartAngle, EndAngle, Radius;
			GetStartEndAnglesRadius(out StartAngle, out EndAngle, out Radius);
			// Arc length is the radius times the sweep in radians; for example, radius 10 and a
			// 90-degree sweep give 10 × π/2 ≈ 15.71.
			return Radius * IncludedAngle() * Math.PI / 180.0;
		}
	}
}
