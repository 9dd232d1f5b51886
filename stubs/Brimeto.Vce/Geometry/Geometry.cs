// Stand-in for the host CAD framework (Brimeto.Vce.Geometry, .PolySeg): points, vectors and the
// plane arithmetic the importers rest on, computed for real. X is easting, Y northing, Z elevation.
using System;
using System.Collections.Generic;

namespace Brimeto.Vce.Geometry
{
    /// <summary>
    /// A point; Z is NaN for a 2D point.
    /// </summary>
    public partial struct Point3D
    {
        public double X;
        public double Y;
        public double Z;

        public Point3D(double x, double y)
        {
            X = x;
            Y = y;
            Z = double.NaN;
        }

        public Point3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public bool Is2D
        {
            get { return double.IsNaN(Z); }
        }

        public bool Is3D
        {
            get { return !double.IsNaN(Z); }
        }

        public static bool IsDuplicate2D(ref Point3D a, ref Point3D b)
        {
            return Line2D.Length2(ref a, ref b) < 1e-12;
        }

        public static bool IsDuplicate3D(ref Point3D a, ref Point3D b)
        {
            return IsDuplicate2D(ref a, ref b) && (a.Z == b.Z || (a.Is2D && b.Is2D) || Math.Abs(a.Z - b.Z) < 1e-6);
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0}, {1}, {2})", X, Y, Z);
        }
    }

    /// <summary>
    /// A vector; azimuths are clockwise from north (atan2(x, y)).
    /// </summary>
    public partial struct Vector3D
    {
        public double X;
        public double Y;
        public double Z;

        public Vector3D(ref Point3D from, ref Point3D to)
        {
            X = to.X - from.X;
            Y = to.Y - from.Y;
            Z = to.Z - from.Z;
        }

        public Vector3D(double x, double y)
        {
            X = x;
            Y = y;
            Z = 0.0;
        }

        public Vector3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double Azimuth
        {
            get { return Normalize(Math.Atan2(X, Y)); }
        }

        public double Angle
        {
            get { return Math.Atan2(Y, X); }
        }

        public double Length2D
        {
            get { return Math.Sqrt(X * X + Y * Y); }
        }

        /// <summary>
        /// Squared plane length.
        /// </summary>
        public double Length2
        {
            get { return X * X + Y * Y; }
        }

        /// <summary>
        /// Turns the vector a quarter turn: Right is clockwise.
        /// </summary>
        public void Rotate90(Side side)
        {
            double x = X;
            if (side == Side.Right)
            {
                X = Y;
                Y = -x;
            }
            else
            {
                X = -Y;
                Y = x;
            }
        }

        /// <summary>
        /// Clockwise angle from v to w, in [0, 2 pi).
        /// </summary>
        public static double IncludedAngle(Vector3D v, Vector3D w)
        {
            return Normalize(v.Angle - w.Angle);
        }

        internal static double Normalize(double angle)
        {
            angle %= 2 * Math.PI;
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }
    }

    public static partial class Line2D
    {
        public static double Length(ref Point3D a, ref Point3D b)
        {
            return Math.Sqrt(Length2(ref a, ref b));
        }

        /// <summary>
        /// Squared plane distance.
        /// </summary>
        public static double Length2(ref Point3D a, ref Point3D b)
        {
            double dx = b.X - a.X;
            double dy = b.Y - a.Y;
            return dx * dx + dy * dy;
        }

        /// <summary>
        /// Signed perpendicular offset of p from the line a-b (positive to the left).
        /// </summary>
        public static double Offset2ToPoint(ref Point3D a, ref Point3D b, ref Point3D p)
        {
            double length = Length(ref a, ref b);
            if (length == 0)
            {
                return Length(ref a, ref p);
            }
            return ((b.X - a.X) * (p.Y - a.Y) - (b.Y - a.Y) * (p.X - a.X)) / length;
        }
    }

    public enum Side
    {
        Left,
        Right
    }

    /// <summary>
    /// Spiral kinds. NotSet is the clothoid.
    /// </summary>
    public enum SpiralSubType
    {
        NotSet = 0,
        Clothoid = NotSet,
        JapaneseCubic,
        Blosscurve,
        CubicParabola,
        ShapingSpiral,
        CubicUnsymmetrical,
        BlossUnsymmetrical,
        Korean,
        Revolute
    }
}

namespace Brimeto.Vce.Geometry.PolySeg
{
    using NodeType = Brimeto.Vce.Geometry.PolySeg.Node.Node;

    /// <summary>
    /// The vertices of a computed polyline: the start, then the end of every element. Empty (no nodes) without elements.
    /// </summary>
    public partial class PolySeg
    {
        private readonly List<NodeType> nodes = new List<NodeType>();

        public List<NodeType> Nodes
        {
            get { return nodes; }
        }

        public NodeType FirstNode
        {
            get { return nodes.Count == 0 ? null : nodes[0]; }
        }

        public NodeType LastNode
        {
            get { return nodes.Count == 0 ? null : nodes[nodes.Count - 1]; }
        }
    }
}

namespace Brimeto.Vce.Geometry.PolySeg.Node
{
    /// <summary>
    /// A vertex of a polyline: its position (the end point of the element reaching it) and station.
    /// </summary>
    public partial class Node
    {
        public Point3D Point { get; set; }

        public Point3D EndPoint
        {
            get { return Point; }
        }

        public double Station { get; set; }
    }
}
