// Stand-in for the host CAD framework (Brimeto.Vce.Alignment): the horizontal alignment members the
// RXL importers call. An arc appended by its length, and an alignment given by its points of
// intersection: the tangent points are computed for real, and the PIs become the same line, spiral
// and arc elements as an alignment given element by element.
using System;
using System.Collections.Generic;
using Brimeto.Vce.Alignment.Parameters;
using Brimeto.Vce.Geometry;
using Brimeto.Vce.Interfaces.SnapIn;

namespace Brimeto.Vce.Alignment
{
    /// <summary>
    /// How an alignment was defined: element by element, or by its points of intersection.
    /// </summary>
    public enum AlignmentGeometryType
    {
        HorizontalOnly,
        ReferenceLine
    }

    public partial class ProfileView
    {
        /// <summary>
        /// The first vertical alignment of the view, or null.
        /// </summary>
        public ISnapIn FindVertical()
        {
            foreach (object member in this)
            {
                if (member is VerticalAlignment)
                {
                    return (ISnapIn)member;
                }
            }
            return null;
        }
    }

    public partial class HorizontalAlignment
    {
        private readonly List<PIPoint> pis = new List<PIPoint>();

        public AlignmentGeometryType GeometryType { get; set; }

        /// <summary>
        /// Appends an arc given by its length along the curve.
        /// </summary>
        public void AppendArc(Bearing bearing, Distance length, ArcRadius radius, Direction direction)
        {
            AppendArc(bearing, radius, new ArcDelta(length / radius), direction);
        }

        /// <summary>
        /// Appends a point of intersection without a curve.
        /// </summary>
        public void AppendPI(Point3D pi)
        {
            AppendPISpiral(pi, double.NaN, 0, 0);
        }

        /// <summary>
        /// Appends a point of intersection with a circular curve.
        /// </summary>
        public void AppendPIArc(Point3D pi, double radius)
        {
            AppendPISpiral(pi, radius, 0, 0);
        }

        /// <summary>
        /// Appends a point of intersection with a spiral-arc-spiral curve (no arc when the spirals take the whole turn).
        /// The elements are rebuilt from ReferenceLocation through the PIs; the last PI ends the alignment.
        /// </summary>
        public void AppendPISpiral(Point3D pi, double radius, double lengthIn, double lengthOut)
        {
            pis.Add(new PIPoint { Position = pi, Radius = radius, LengthIn = double.IsNaN(lengthIn) ? 0 : lengthIn, LengthOut = double.IsNaN(lengthOut) ? 0 : lengthOut });
            segments.Clear();
            Point3D at = ReferenceLocation;
            for (int i = 0; i < pis.Count; i++)
            {
                at = i + 1 < pis.Count ? AppendCurve(at, pis[i], pis[i + 1].Position) : AppendLineTo(at, pis[i].Position);
            }
        }

        private Point3D AppendLineTo(Point3D from, Point3D to)
        {
            Vector3D v = new Vector3D(ref from, ref to);
            if (v.Length2D > 1e-9)
            {
                segments.Add(new HorizontalLine { StartAzimuth = v.Azimuth, Length = v.Length2D });
            }
            return to;
        }

        /// <summary>
        /// Appends the tangent up to the curve at the PI and the curve; returns the curve's end point.
        /// </summary>
        private Point3D AppendCurve(Point3D from, PIPoint pi, Point3D next)
        {
            Point3D position = pi.Position;
            Vector3D tangentIn = new Vector3D(ref from, ref position);
            Vector3D tangentOut = new Vector3D(ref position, ref next);
            double azimuthIn = tangentIn.Azimuth;
            double turn = Vector3D.Normalize(tangentOut.Azimuth - azimuthIn + Math.PI) - Math.PI;
            double radius = pi.Radius;
            if (double.IsNaN(radius) || radius <= 0 || Math.Abs(turn) < 1e-12)
            {
                return AppendLineTo(from, position);
            }
            Direction direction = turn > 0 ? Direction.Right : Direction.Left;
            double sign = turn > 0 ? 1 : -1;
            double spiralIn = Spiral.Deflection(SpiralType, 0, 1 / radius, pi.LengthIn, pi.LengthIn);
            double spiralOut = Spiral.Deflection(SpiralType, 0, 1 / radius, pi.LengthOut, pi.LengthOut);
            double arcDelta = Math.Abs(turn) - spiralIn - spiralOut;
            if (arcDelta < 0)
            {
                // spirals only: the radius where they meet takes the whole turn
                radius = (pi.LengthIn + pi.LengthOut) / (2 * Math.Abs(turn));
                arcDelta = 0;
                spiralIn = pi.LengthIn / (2 * radius);
            }
            List<HorizontalElement> curve = new List<HorizontalElement>();
            if (pi.LengthIn > 0)
            {
                curve.Add(new HorizontalSpiral { StartAzimuth = azimuthIn, Length = pi.LengthIn, RadiusIn = double.PositiveInfinity, RadiusOut = radius, Direction = direction, SubType = SpiralType });
            }
            if (arcDelta > 0)
            {
                curve.Add(new HorizontalArc { StartAzimuth = Vector3D.Normalize(azimuthIn + sign * spiralIn), Radius = radius, Delta = arcDelta, Length = radius * arcDelta, Direction = direction });
            }
            if (pi.LengthOut > 0)
            {
                curve.Add(new HorizontalSpiral { StartAzimuth = Vector3D.Normalize(azimuthIn + sign * (spiralIn + arcDelta)), Length = pi.LengthOut, RadiusIn = radius, RadiusOut = double.PositiveInfinity, Direction = direction, SubType = SpiralType });
            }

            // the curve's chord from its start; the start lies on the in-tangent so that the end lies on the out-tangent
            Point3D end = new Point3D(0, 0);
            foreach (HorizontalElement element in curve)
            {
                element.StartPoint = end;
                element.Compute();
                end = element.EndPoint;
            }
            Vector3D unitIn = new Vector3D(Math.Sin(azimuthIn), Math.Cos(azimuthIn));
            Vector3D unitOut = new Vector3D(Math.Sin(tangentOut.Azimuth), Math.Cos(tangentOut.Azimuth));
            double tangentLength = (end.X * unitOut.Y - end.Y * unitOut.X) / (unitIn.X * unitOut.Y - unitIn.Y * unitOut.X);
            Point3D curveStart = new Point3D(position.X - tangentLength * unitIn.X, position.Y - tangentLength * unitIn.Y, position.Z);
            double lineLength = (curveStart.X - from.X) * unitIn.X + (curveStart.Y - from.Y) * unitIn.Y;
            if (Math.Abs(lineLength) > 1e-9)
            {
                segments.Add(new HorizontalLine { StartAzimuth = azimuthIn, Length = lineLength });
            }
            segments.AddRange(curve);
            return new Point3D(curveStart.X + end.X, curveStart.Y + end.Y, position.Z);
        }

        private class PIPoint
        {
            public Point3D Position;
            public double Radius;
            public double LengthIn;
            public double LengthOut;
        }
    }
}
