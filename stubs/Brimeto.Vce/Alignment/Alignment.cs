// Stand-in for the host CAD framework (Brimeto.Vce.Alignment): profile views with their horizontal
// and vertical alignments, station equations and stored cross sections. Element positions and
// ComputePolySeg are computed for real from the appended parameters.
using System;
using System.Collections.Generic;
using Brimeto.Vce.Alignment.Parameters;
using Brimeto.Vce.Core.Components;
using Brimeto.Vce.Core.Transactions;
using Brimeto.Vce.Geometry;
using Brimeto.Vce.Interfaces.Client;

namespace Brimeto.Vce.Alignment
{
    /// <summary>
    /// An alignment in the WorldView: its horizontal alignment, and its vertical alignments as members.
    /// </summary>
    public partial class ProfileView : EntityContainerBase, IViewMember
    {
        private HorizontalAlignment horizontalAlignment;
        private CrossSectionView crossSectionView;

        public HorizontalAlignment HorizontalAlignment
        {
            get { return horizontalAlignment; }
        }

        public System.Drawing.Color Color { get; set; }

        public uint Layer { get; set; }

        public WorldView.CoordinateDefinition CoordinateSystemDefinition
        {
            get { return new WorldView.CoordinateDefinition(); }
        }

        /// <summary>
        /// The cross section view of the alignment (created on first call).
        /// </summary>
        public CrossSectionView Create_XS_View()
        {
            if (crossSectionView == null)
            {
                crossSectionView = (CrossSectionView)OwnerProject.CreateEntity(typeof(CrossSectionView), this);
            }
            return crossSectionView;
        }

        protected internal override void OnCreated()
        {
            horizontalAlignment = (HorizontalAlignment)OwnerProject.CreateEntity(typeof(HorizontalAlignment), this);
        }
    }

    /// <summary>
    /// A horizontal alignment: elements appended with their start bearing, chained from ReferenceLocation.
    /// </summary>
    public partial class HorizontalAlignment : SnapInTransact
    {
        private readonly List<HorizontalElement> segments = new List<HorizontalElement>();
        private readonly StationEquationTable stationTable = new StationEquationTable();
        private readonly DegreeOfCurveProperties curveProperties = new DegreeOfCurveProperties();

        public HorizontalAlignment()
        {
            ReferenceLocation = new Point3D(double.NaN, double.NaN, double.NaN);
            stationTable.Alignment = this;
        }

        public string Name { get; set; }

        public double ReferenceStation { get; set; }

        public Point3D ReferenceLocation { get; set; }

        public int Weight { get; set; }

        public uint LineStyle { get; set; }

        public uint Layer { get; set; }

        public DegreeOfCurveType CurveType
        {
            get { return curveProperties.CurveType; }
            set { curveProperties.CurveType = value; }
        }

        public DegreeOfCurveProperties CurveProperties
        {
            get { return curveProperties; }
        }

        public SpiralSubType SpiralType { get; set; }

        public StationEquationTable StationTable
        {
            get { return stationTable; }
        }

        public List<HorizontalElement> Segments
        {
            get { return segments; }
        }

        public void AppendLine(Bearing bearing, Distance length)
        {
            segments.Add(new HorizontalLine { StartAzimuth = bearing.NorthAzimuth, Length = length });
        }

        public void AppendArc(Bearing bearing, ArcRadius radius, ArcDelta delta, Direction direction)
        {
            segments.Add(new HorizontalArc { StartAzimuth = bearing.NorthAzimuth, Radius = radius, Delta = delta, Direction = direction, Length = radius * delta });
        }

        public void AppendSpiral(Bearing bearing, Distance length, ArcRadius radiusIn, ArcRadius radiusOut, Direction direction)
        {
            segments.Add(new HorizontalSpiral { StartAzimuth = bearing.NorthAzimuth, Length = length, RadiusIn = radiusIn, RadiusOut = radiusOut, Direction = direction, SubType = SpiralType });
        }

        /// <summary>
        /// Computes the elements' positions from ReferenceLocation and ReferenceStation: a node at the start
        /// and at the end of every element (no nodes without elements).
        /// </summary>
        public Geometry.PolySeg.PolySeg ComputePolySeg()
        {
            Geometry.PolySeg.PolySeg polySeg = new Geometry.PolySeg.PolySeg();
            if (segments.Count == 0)
            {
                return polySeg;
            }
            Point3D at = ReferenceLocation;
            double station = ReferenceStation;
            polySeg.Nodes.Add(new Geometry.PolySeg.Node.Node { Point = at, Station = station });
            foreach (HorizontalElement segment in segments)
            {
                segment.StartPoint = at;
                segment.StartStation = station;
                segment.Compute();
                at = segment.EndPoint;
                station += segment.Length;
                polySeg.Nodes.Add(new Geometry.PolySeg.Node.Node { Point = at, Station = station });
            }
            return polySeg;
        }
    }

    /// <summary>
    /// An element of a horizontal alignment; positions are set by ComputePolySeg.
    /// </summary>
    public abstract partial class HorizontalElement
    {
        public double StartAzimuth { get; set; }

        public double Length { get; set; }

        public Direction Direction { get; set; }

        public Point3D StartPoint { get; set; }

        public double StartStation { get; set; }

        public Point3D EndPoint { get; protected set; }

        public double EndAzimuth { get; protected set; }

        internal abstract void Compute();

        protected double Sign
        {
            get { return Direction == Direction.Left ? -1.0 : 1.0; }
        }

        protected Point3D Offset(double along, double across)
        {
            double sin = Math.Sin(StartAzimuth);
            double cos = Math.Cos(StartAzimuth);
            Point3D start = StartPoint;
            return new Point3D(start.X + along * sin + Sign * across * cos, start.Y + along * cos - Sign * across * sin, start.Z);
        }
    }

    public partial class HorizontalLine : HorizontalElement
    {
        internal override void Compute()
        {
            EndPoint = Offset(Length, 0);
            EndAzimuth = StartAzimuth;
        }
    }

    public partial class HorizontalArc : HorizontalElement
    {
        public double Radius { get; set; }

        public double Delta { get; set; }

        internal override void Compute()
        {
            EndPoint = Offset(Radius * Math.Sin(Delta), Radius * (1 - Math.Cos(Delta)));
            EndAzimuth = StartAzimuth + Sign * Delta;
        }
    }

    public partial class HorizontalSpiral : HorizontalElement
    {
        public double RadiusIn { get; set; }

        public double RadiusOut { get; set; }

        public SpiralSubType SubType { get; set; }

        internal override void Compute()
        {
            double k0 = Spiral.Curvature(RadiusIn);
            double k1 = Spiral.Curvature(RadiusOut);
            Point3D local = Spiral.Local(SubType, k0, k1, Length, Length);
            EndPoint = Offset(local.X, local.Y);
            EndAzimuth = StartAzimuth + Sign * Spiral.Deflection(SubType, k0, k1, Length, Length);
        }
    }

    /// <summary>
    /// Station equations as (station back, station ahead) pairs, in order.
    /// </summary>
    public partial class StationEquationTable
    {
        private readonly List<KeyValuePair<double, double>> equations = new List<KeyValuePair<double, double>>();

        internal HorizontalAlignment Alignment { get; set; }

        public List<KeyValuePair<double, double>> Equations
        {
            get { return equations; }
        }

        public void AppendStationEquation(double stationBack, double stationAhead)
        {
            equations.Add(new KeyValuePair<double, double>(stationBack, stationAhead));
        }

        /// <summary>
        /// The station at a distance along the alignment, through the equations.
        /// </summary>
        public Distance DistanceToStation(double distance)
        {
            double station = (Alignment == null ? 0 : Alignment.ReferenceStation) + distance;
            foreach (KeyValuePair<double, double> equation in equations)
            {
                if (station >= equation.Key)
                {
                    station = station - equation.Key + equation.Value;
                }
            }
            return station;
        }
    }

    /// <summary>
    /// A vertical alignment: the beginning point, then its VPIs and curves in Segments.
    /// </summary>
    public partial class VerticalAlignment : SnapInTransact
    {
        private readonly List<VerticalPoint> segments = new List<VerticalPoint>();

        public string Name { get; set; }

        public double BeginningStation { get; set; }

        public double BeginningElevation { get; set; }

        public List<VerticalPoint> Segments
        {
            get { return segments; }
        }

        public void RemoveElementAt(int index)
        {
            segments.RemoveAt(index);
        }

        public void AppendVPI(double station, double elevation)
        {
            segments.Add(new VerticalPoint { Distance = station, VerticalPointElevation = elevation });
        }

        public void AppendPIVC(double station, double elevation, double length)
        {
            AppendPIVC(station, elevation, length / 2, length / 2);
        }

        public void AppendPIVC(double station, double elevation, double lengthIn, double lengthOut)
        {
            segments.Add(new VerticalParabolicCurve { Distance = station, VerticalPointElevation = elevation, LengthIn = lengthIn, LengthOut = lengthOut });
        }

        public void AppendPIVA(double station, double elevation, double radius)
        {
            segments.Add(new VerticalCircularCurve { Distance = station, VerticalPointElevation = elevation, Radius = radius });
        }
    }

    /// <summary>
    /// A vertical point of intersection (station, elevation).
    /// </summary>
    public partial class VerticalPoint
    {
        public double Distance { get; set; }

        public double VerticalPointElevation { get; set; }
    }

    /// <summary>
    /// A VPI with a parabolic curve (symmetric when LengthIn = LengthOut).
    /// </summary>
    public partial class VerticalParabolicCurve : VerticalPoint
    {
        public double LengthIn { get; set; }

        public double LengthOut { get; set; }

        public double Length
        {
            get { return LengthIn + LengthOut; }
        }
    }

    /// <summary>
    /// A VPI with a circular curve.
    /// </summary>
    public partial class VerticalCircularCurve : VerticalPoint
    {
        public double Radius { get; set; }
    }

    public partial class CrossSectionView : EntityContainerBase
    {
        public void PauseGraphicsCache(bool pause)
        {
        }
    }

    /// <summary>
    /// A cross section at a station: nodes (offset X, elevation Y).
    /// </summary>
    public partial class StoredCrossSection : SnapInTransact
    {
        private readonly List<CrossSectionNode> nodes = new List<CrossSectionNode>();

        public enum TypeOfElevation
        {
            Native,
            Datum
        }

        public double Station { get; set; }

        public uint Layer { get; set; }

        public TypeOfElevation ElevationType { get; set; }

        public int Count
        {
            get { return nodes.Count; }
        }

        /// <summary>
        /// The node at index; setting at index Count appends.
        /// </summary>
        public CrossSectionNode this[int index]
        {
            get
            {
                return nodes[index];
            }
            set
            {
                if (index == nodes.Count)
                {
                    nodes.Add(value);
                }
                else
                {
                    nodes[index] = value;
                }
            }
        }

        public void AddNode(CrossSectionNode node)
        {
            nodes.Add(node);
        }

        public void InsertNode(CrossSectionNode node, int index)
        {
            nodes.Insert(index, node);
        }

        public partial class CrossSectionNode
        {
            public double X { get; set; }

            public double Y { get; set; }

            public string Name { get; set; }

            public bool Hidden { get; set; }
        }
    }

    public partial class SurfaceCrossSection : SnapInTransact
    {
        public uint SurfaceSerialNumber { get; set; }
    }
}
