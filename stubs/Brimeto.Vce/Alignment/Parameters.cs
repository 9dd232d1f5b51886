// Stand-in for the host CAD framework (Brimeto.Vce.Alignment.Parameters): alignment parameters and
// the spiral position, computed for real (numerical integration of the curvature).
using System;
using Brimeto.Vce.Geometry;

namespace Brimeto.Vce.Alignment.Parameters
{
    /// <summary>
    /// Turning direction: Right (= CW) turns clockwise, Left (= CCW) anticlockwise.
    /// </summary>
    public enum Direction
    {
        Undefined = 0,
        Left,
        Right,
        CCW = Left,
        CW = Right
    }

    public enum ArcLargeSmall
    {
        Small,
        Large
    }

    public enum DegreeOfCurveType
    {
        Arc,
        Chord
    }

    public partial class DegreeOfCurveProperties
    {
        public DegreeOfCurveType CurveType { get; set; }
    }

    /// <summary>
    /// A bearing: the azimuth clockwise from north, in radians.
    /// </summary>
    public partial class Bearing
    {
        public double NorthAzimuth { get; set; }

        public static Bearing FromNorthAzimuth(double northAzimuth)
        {
            return new Bearing { NorthAzimuth = northAzimuth };
        }
    }

    public partial struct Distance
    {
        public Distance(double value)
        {
            Value = value;
        }

        public double Value { get; set; }

        public static implicit operator Distance(double value)
        {
            return new Distance(value);
        }

        public static implicit operator double(Distance value)
        {
            return value.Value;
        }
    }

    public partial struct ArcRadius
    {
        public ArcRadius(double value)
        {
            Value = value;
        }

        public double Value { get; set; }

        public static implicit operator ArcRadius(double value)
        {
            return new ArcRadius(value);
        }

        public static implicit operator double(ArcRadius value)
        {
            return value.Value;
        }
    }

    public partial struct ArcDelta
    {
        public ArcDelta(double value)
        {
            Value = value;
        }

        public double Value { get; set; }

        public static implicit operator ArcDelta(double value)
        {
            return new ArcDelta(value);
        }

        public static implicit operator double(ArcDelta value)
        {
            return value.Value;
        }
    }

    /// <summary>
    /// Spiral geometry. Curvature goes from 1/radiusIn to 1/radiusOut along the length: linearly for the
    /// clothoid (and the kinds the stand-in does not tell apart), along 3t^2 - 2t^3 for the Bloss curve.
    /// </summary>
    public static partial class Spiral
    {
        /// <summary>
        /// Local position at distance pos: x along the tangent, y (unsigned) across it, measured from the
        /// tangent (infinite radius) end when there is one, otherwise from the start.
        /// </summary>
        public static void PositionOnSpiral(DegreeOfCurveProperties properties, SpiralSubType subType, double radiusIn, double radiusOut,
            double length, double pos, out double tangentAngle, ref Point3D local)
        {
            double k0 = Curvature(radiusIn);
            double k1 = Curvature(radiusOut);
            if (k1 == 0 && k0 != 0)
            {
                k1 = k0;
                k0 = 0;
            }
            Point3D p = Local(subType, k0, k1, length, pos);
            local.X = p.X;
            local.Y = p.Y;
            tangentAngle = Deflection(subType, k0, k1, length, pos);
        }

        internal static double Curvature(double radius)
        {
            return (double.IsInfinity(radius) || double.IsNaN(radius) || radius == 0) ? 0 : 1.0 / Math.Abs(radius);
        }

        /// <summary>
        /// Turn of the tangent between the start and distance s.
        /// </summary>
        internal static double Deflection(SpiralSubType subType, double k0, double k1, double length, double s)
        {
            double t = s / length;
            if (subType == SpiralSubType.Blosscurve || subType == SpiralSubType.BlossUnsymmetrical)
            {
                return k0 * s + (k1 - k0) * length * (t * t * t - t * t * t * t / 2);
            }
            return k0 * s + (k1 - k0) * s * t / 2;
        }

        /// <summary>
        /// Position at distance pos in the start frame (Simpson's rule).
        /// </summary>
        internal static Point3D Local(SpiralSubType subType, double k0, double k1, double length, double pos)
        {
            const int n = 200;
            double h = pos / n;
            double x = 0;
            double y = 0;
            for (int i = 0; i <= n; i++)
            {
                double w = (i == 0 || i == n) ? 1 : (i % 2 == 1 ? 4 : 2);
                double theta = Deflection(subType, k0, k1, length, i * h);
                x += w * Math.Cos(theta);
                y += w * Math.Sin(theta);
            }
            return new Point3D(x * h / 3, y * h / 3, 0);
        }
    }
}
