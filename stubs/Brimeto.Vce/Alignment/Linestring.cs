// Stand-in for the host CAD framework (Brimeto.Vce.Alignment.Linestring): linestrings made of
// elements (straight or arc segment, ending at a coordinate or at a point's serial number).
using System;
using System.Collections.Generic;
using Brimeto.Vce.Alignment.Parameters;
using Brimeto.Vce.Core.Transactions;
using Brimeto.Vce.Geometry;

namespace Brimeto.Vce.Alignment.Linestring
{
    /// <summary>
    /// A linestring: its elements in order, each ending at its location.
    /// </summary>
    public partial class Linestring : SnapInTransact
    {
        private readonly List<IElement> elements = new List<IElement>();

        public string Name { get; set; }

        public uint Layer { get; set; }

        public bool Closed { get; set; }

        public List<IElement> GetElements()
        {
            return elements;
        }

        public void AppendElement(IElement element)
        {
            elements.Add(element);
        }

        /// <summary>
        /// The element locations as points (a point-id location resolved through the project's points).
        /// </summary>
        public List<Point3D> GetPositions()
        {
            List<Point3D> positions = new List<Point3D>();
            foreach (IElement element in elements)
            {
                IXYZLocation xyz = element as IXYZLocation;
                IPointIdLocation pointId = element as IPointIdLocation;
                Coordinates.Point point = pointId == null || OwnerProject == null ? null : OwnerProject.Lookup(pointId.LocationSerialNumber) as Coordinates.Point;
                if (xyz != null)
                {
                    positions.Add(xyz.Position);
                }
                else if (point != null)
                {
                    positions.Add(point.Position);
                }
            }
            return positions;
        }

        public Geometry.PolySeg.PolySeg ComputePolySeg()
        {
            Geometry.PolySeg.PolySeg polySeg = new Geometry.PolySeg.PolySeg();
            double station = 0;
            List<Point3D> positions = GetPositions();
            for (int i = 0; i < positions.Count; i++)
            {
                Point3D p = positions[i];
                if (i > 0)
                {
                    Point3D q = positions[i - 1];
                    station += Line2D.Length(ref q, ref p);
                }
                polySeg.Nodes.Add(new Geometry.PolySeg.Node.Node { Point = p, Station = station });
            }
            return polySeg;
        }

        internal override bool IsValidLinework3d
        {
            get { return GetPositions().Count >= 2 && GetPositions().TrueForAll(p => p.Is3D); }
        }

        internal override bool IsValidSiteMap
        {
            get { return elements.Count >= 2; }
        }
    }

    public partial interface IElement
    {
    }

    public partial interface IStraightSegment : IElement
    {
    }

    public partial interface IArcSegment : IElement
    {
        double Radius { get; set; }

        Direction LeftRight { get; set; }

        ArcLargeSmall LargeSmall { get; set; }
    }

    public partial interface IPointIdLocation : IElement
    {
        uint LocationSerialNumber { get; set; }
    }

    public partial interface IXYZLocation : IElement
    {
        Point3D Position { get; set; }
    }

    /// <summary>
    /// Creates an element of a segment kind (IStraightSegment, IArcSegment) and a location kind (IXYZLocation, IPointIdLocation).
    /// </summary>
    public static partial class ElementFactory
    {
        public static IElement Create(Type segmentType, Type locationType)
        {
            bool arc = segmentType == typeof(IArcSegment);
            if (locationType == typeof(IPointIdLocation))
            {
                return arc ? (IElement)new ArcPointIdElement() : new StraightPointIdElement();
            }
            return arc ? (IElement)new ArcXYZElement() : new StraightXYZElement();
        }

        private class StraightXYZElement : IStraightSegment, IXYZLocation
        {
            public Point3D Position { get; set; }
        }

        private class StraightPointIdElement : IStraightSegment, IPointIdLocation
        {
            public uint LocationSerialNumber { get; set; }
        }

        private class ArcXYZElement : IArcSegment, IXYZLocation
        {
            public double Radius { get; set; }

            public Direction LeftRight { get; set; }

            public ArcLargeSmall LargeSmall { get; set; }

            public Point3D Position { get; set; }
        }

        private class ArcPointIdElement : IArcSegment, IPointIdLocation
        {
            public double Radius { get; set; }

            public Direction LeftRight { get; set; }

            public ArcLargeSmall LargeSmall { get; set; }

            public uint LocationSerialNumber { get; set; }
        }
    }
}
