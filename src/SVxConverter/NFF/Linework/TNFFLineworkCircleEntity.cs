/*
 * Holds a linework circle: a centre X/Y, an optional elevation Z, a radius and optional left and
 * right cross slopes. It can be written three ways: as an indented text dump, as the compact NFF
 * binary record, and as a generic stream record that stores XYZ plus a double radius. Each Load
 * method reads fields in the same order its matching Save method writes them. NFF loading decides
 * whether elevation and cross slope are present from HeaderFlags, which must already have been
 * read. Geometry helpers give an axis-aligned bounding box and the circumference.
 */
namespace SVxConverter.NFF.Linework
{
    using SVxConverter.NFF.Types;
    using SVxConverter.NFF.Utils;
    using System.IO;
    using TTMLib;

    public class TNFFLineworkCircleEntity : TNFFGuidableLineworkEntity
    {
        public double X;

        public double Y;

        public double? Z;

        public double Radius;

        public double? LeftCrossSlope;

        public double? RightCrossSlope;

        /// <summary>
        /// Protected, so instances come from Create or CreateInstance; it sets the element type tag
        /// and starts with no cross slopes.
        /// </summary>
        protected TNFFLineworkCircleEntity()
        {
            base.FElementType = TNFFLineWorkElementType.NFFLW_CIRCLE;
            this.LeftCrossSlope = null;
            this.RightCrossSlope = null;
        }

        /// <summary>
        /// Builds a circle with no cross slope; passing a null AZ gives a circle without elevation.
        /// </summary>
        public static TNFFLineworkCircleEntity Create(int AColour, double AX, double AY, double? AZ, double ARadius)
        {
            return new TNFFLineworkCircleEntity { Colour = AColour, X = AX, Y = AY, Z = AZ, Radius = ARadius };
        }

        /// <summary>
        /// Returns an empty circle whose fields a Load method then fills in.
        /// </summary>
        internal static TNFFLineworkCircleEntity CreateInstance()
        {
            return new TNFFLineworkCircleEntity();
        }

        /// <summary>
        /// The base fields are copied first, then the geometry and slopes; the cast result is used
        /// without a check, so Entity must be a circle.
        /// </summary>
        public override void Assign(TNFFLineWorkEntity Entity)
        {
            TNFFLineworkCircleEntity entity = Entity as TNFFLineworkCircleEntity;
            base.Assign(Entity);
            this.X = entity.X;
            this.Y = entity.Y;
            this.Z = entity.Z;
            this.Radius = entity.Radius;
            this.LeftCrossSlope = entity.LeftCrossSlope;
            this.RightCrossSlope = entity.RightCrossSlope;
        }

        public override void DumpToText(TTextDumpStream stream, double OriginX, double OriginY)
        {
            if (!this.Is3D)
            {
                this.Is3D = false;
            }
            if (!this.IsCrossSloped)
            {
                this.IsCrossSloped = false;
            }
            // The type name is followed by indented fields, and the finally block keeps Indent and
            // Unindent balanced even if a write throws.
            stream.WriteLine(base.GetType().Name);
            stream.Indent();
            try
            {
                stream.WriteColour(this.Colour);
                stream.WriteCoord(this.X, this.Y, OriginX, OriginY);
                if (this.Is3D)
                {
                    stream.WriteElevation(this.Z);
                }
                if (this.IsCrossSloped)
                {
                    stream.WriteCrossSlopeInformation(this.LeftCrossSlope, this.RightCrossSlope);
                }
                stream.WriteLine(string.Format("CIRCLE_LW_CIRCLE RADIUS={0}", this.Radius));
            }
            finally
            {
                stream.Unindent();
            }
        }

        public override void SaveToNFFStream(Stream stream, double OriginX, double OriginY, TNFFFileVersions FileVersion)
        {
            if (!this.Is3D)
            {
                this.Is3D = false;
            }
            if (!this.IsCrossSloped)
            {
                this.IsCrossSloped = false;
            }
            this.SaveHeaderToNFFStream(stream, FileVersion);
            // A value of -1 means there is no guidance ID; any other value is written as a 16-bit
            // word, and LoadFromNFFStream reads it back only when the caller passes HasGuidanceID.
            if (this.GuidanceID != -1)
            {
                StreamHelper.WriteWordToStream(stream, (ushort) this.GuidanceID);
            }
            // This constant byte fills the slot that LoadFromNFFStream reads and discards.
            StreamHelper.WriteByteToStream(stream, 1);
            NFFUtils.WriteColourToStream(stream, (byte) this.Colour);
            StreamHelper.WriteByteToStream(stream, this.EntityFlags);
            NFFUtils.WriteCoordToStream(stream, this.X, this.Y, OriginX, OriginY);
            if (this.Is3D)
            {
                NFFUtils.WriteElevationToStream(stream, this.Z);
            }
            if (this.IsCrossSloped)
            {
                NFFUtils.WriteCrossSlopeInformationToStream(stream, this.LeftCrossSlope, this.RightCrossSlope);
            }
            // The radius is narrowed to a 32-bit float here, so an NFF round trip can lose
            // precision, unlike SaveToStream, which keeps a double.
            StreamHelper.WriteSingleToStream(stream, (float) this.Radius);
        }

        public override void LoadFromNFFStream(Stream stream, double? OriginX, double? OriginY, bool HasGuidanceID, TNFFFileVersions FileVersion)
        {
            if (HasGuidanceID)
            {
                this.GuidanceID = StreamHelper.ReadWordFromStream(stream);
            }
            StreamHelper.ReadByteFromStream(stream);
            this.Colour = NFFUtils.ReadColourFromStream(stream);
            this.EntityFlags = StreamHelper.ReadByteFromStream(stream);
            // Coordinates are stored relative to the origin; OriginX and OriginY must be non-null
            // because .Value throws on null.
            NFFUtils.ReadCoordFromStream(stream, out this.X, out this.Y, OriginX.Value, OriginY.Value);
            // Presence of elevation comes from HeaderFlags, which must already be set from the
            // record header before this call.
            if ((this.HeaderFlags & NFFConstants.kNFFHasHeight) != 0)
            {
                this.Z = NFFUtils.ReadFixedPoint32FromStream(stream);
            }
            else
            {
                this.Z = null;
            }
            if ((this.HeaderFlags & NFFConstants.kNFFHasCrossSlope) != 0)
            {
                NFFUtils.ReadCrossSlopeInformationFromStream(stream, out this.LeftCrossSlope, out this.RightCrossSlope);
            }
            else
            {
                this.LeftCrossSlope = null;
                this.RightCrossSlope = null;
            }
            // The reader returns a nullable value, and .Value throws if no value came back.
            this.Radius = StreamHelper.ReadSingleFromStream(stream).Value;
        }

        public override void SaveToStream(Stream stream)
        {
            // Base fields are written first, then XYZ and the radius as a double; LoadFromStream
            // reads them in this same order.
            base.SaveToStream(stream);
            NFFUtils.WriteXYZToStream(stream, this.X, this.Y, this.Z);
            StreamHelper.WriteDoubleToStream(stream, this.Radius);
        }

        public override void LoadFromStream(Stream stream)
        {
            base.LoadFromStream(stream);
            NFFUtils.ReadXYZFromStream(stream, out this.X, out this.Y, out this.Z);
            this.Radius = StreamHelper.ReadDoubleFromStream(stream).Value;
        }

        public override TNFFBoundingBox BoundingBox()
        {
            // The box spans the centre plus or minus the radius; for example, centre (10,5) with
            // radius 2 gives (8,3) to (12,7), and Z is ignored.
            return new TNFFBoundingBox(this.X - this.Radius, this.Y - this.Radius, this.X + this.Radius, this.Y + this.Radius);
        }

        public override bool HasValidHeight()
        {
            // A null Z counts as valid only when the control flag allows null heights.
            if (!this.ControlFlag_NullHeightAllowed)
            {
                return (this.Z != null);
            }
            return true;
        }

        public override double? GetStartCrossSlope()
        {
            return this.LeftCrossSlope;
        }

        /// <summary>
        /// A circle keeps one slope pair, so the end slope is the same left slope as the start.
        /// </summary>
        public override double? GetEndCrossSlope()
        {
            return this.GetStartCrossSlope();
        }

        public override void SetStartCrossSlope(double Value)
        {
            this.LeftCrossSlope = Value;
            // The right slope is stored as the negated left slope; for example, 0.02 gives left
            // 0.02 and right -0.02.
            this.RightCrossSlope = -Value;
        }

        public override void SetEndCrossSlope(double Value)
        {
            this.SetStartCrossSlope(Value);
        }

        public override double ElementLength()
        {
            // Returns the circumference 2πr; for example, radius 10 gives about 62.83.
            return ((2.0 * System.Math.PI) * this.Radius);
        }
    }
}
