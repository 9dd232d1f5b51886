// Stand-in for the host CAD framework (Brimeto.Vce.ForeignCad): CAD entities. Each keeps what is set
// on it (layer serial number, colour, nodes, points).
using System.Collections.Generic;
using Brimeto.Vce.Core.Transactions;
using Brimeto.Vce.Geometry;
using Brimeto.Vce.Interfaces.Client;

namespace Brimeto.Vce.ForeignCad
{
    /// <summary>
    /// A drawable entity: layer (serial number), colour, visibility.
    /// </summary>
    public partial class ViewableEntity : SnapInTransact, IViewMember
    {
        public ViewableEntity()
        {
            Visible = true;
        }

        public uint Layer { get; set; }

        public System.Drawing.Color Color { get; set; }

        public bool Visible { get; set; }

        internal override bool IsValidSiteMap
        {
            get { return Visible; }
        }
    }

    public partial class ViewEntityWithExtrusion : ViewableEntity
    {
    }

    public partial class LinearEntity2 : ViewEntityWithExtrusion
    {
    }

    /// <summary>
    /// A polyline in the plane: nodes (X, Y, bulge, widths).
    /// </summary>
    public partial class PolyLineBase : LinearEntity2
    {
        private readonly List<PolyLineNode> nodes = new List<PolyLineNode>();

        public bool Closed { get; set; }

        public List<PolyLineNode> Nodes
        {
            get { return nodes; }
        }

        public void AddNode(PolyLineNode node)
        {
            nodes.Add(node);
        }

        public partial struct PolyLineNode
        {
            public double X { get; set; }

            public double Y { get; set; }

            public double Bulge { get; set; }

            public double StartWidth { get; set; }

            public double EndWidth { get; set; }
        }
    }

    /// <summary>
    /// A polyline at one elevation.
    /// </summary>
    public partial class PolyLine : PolyLineBase
    {
        public PolyLine()
        {
            Elevation = double.NaN;
        }

        public double Elevation { get; set; }

        internal override bool IsValidLinework3d
        {
            get { return Nodes.Count >= 2 && !double.IsNaN(Elevation); }
        }
    }

    /// <summary>
    /// A 3D polyline.
    /// </summary>
    public partial class Poly3D : LinearEntity2
    {
        private readonly List<Point3D> points = new List<Point3D>();

        public bool Closed { get; set; }

        public List<Point3D> Points
        {
            get { return points; }
        }

        public void Append(Point3D point)
        {
            points.Add(point);
        }

        internal override bool IsValidLinework3d
        {
            get { return points.Count >= 2 && points.TrueForAll(p => p.Is3D); }
        }
    }

    public partial class Point : ViewEntityWithExtrusion
    {
        public Point3D Point0 { get; set; }
    }
}
