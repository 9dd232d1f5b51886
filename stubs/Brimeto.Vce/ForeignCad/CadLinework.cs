// Stand-in for the host CAD framework (Brimeto.Vce.ForeignCad): the CAD linework a DXF import makes
// (lines, arcs, circles, polylines, points) and the data records entities are created from. Each entity
// keeps what is set on it; a record's CreateEntity adds the entity to the WorldView and keeps the record.
using System.Collections.Generic;
using Brimeto.Vce.Core.Components;
using Brimeto.Vce.Geometry;
using Brimeto.Vce.Interfaces.SnapIn;

namespace Brimeto.Vce.ForeignCad
{
    public partial class ViewableEntity
    {
        internal ViewableData Record { get; set; }

        /// <summary>
        /// The values an entity is created from: colour, visibility, layer (serial number).
        /// </summary>
        public partial class ViewableData
        {
            public System.Drawing.Color m_Color;
            public bool m_Visible = true;
            public uint m_Layer;

            /// <summary>
            /// Adds an entity of the record's type (the class the record is declared in) to the WorldView,
            /// sets the record's values on it and keeps the record there.
            /// </summary>
            public ISnapIn CreateEntity(WorldView worldView)
            {
                ViewableEntity entity = (ViewableEntity)worldView.Add(GetType().DeclaringType);
                CopyTo(entity);
                entity.Record = this;
                return entity;
            }

            internal virtual void CopyTo(ViewableEntity entity)
            {
                entity.Color = m_Color;
                entity.Visible = m_Visible;
                entity.Layer = m_Layer;
            }
        }
    }

    /// <summary>
    /// An entity with a thickness along its normal (extrusion direction).
    /// </summary>
    public partial class ViewEntityWithExtrusion
    {
        public double Thickness { get; set; }

        public Vector3D Normal { get; set; }

        public new partial class ViewableData : ViewableEntity.ViewableData
        {
            public double m_EntityThickness;
            public Vector3D m_Normal;

            internal override void CopyTo(ViewableEntity entity)
            {
                base.CopyTo(entity);
                ((ViewEntityWithExtrusion)entity).Thickness = m_EntityThickness;
                ((ViewEntityWithExtrusion)entity).Normal = m_Normal;
            }
        }
    }

    /// <summary>
    /// A drawn line entity: line style (serial number), weight, line type scale.
    /// </summary>
    public partial class LinearEntity2
    {
        public uint LineStyle { get; set; }

        public int Weight { get; set; }

        public double LineTypeScale { get; set; }

        public partial class LinearData : ViewEntityWithExtrusion.ViewableData
        {
            public uint m_LineStyle;
            public int m_Weight;
            public double m_LineTypeScale;
            public string m_Name;

            internal override void CopyTo(ViewableEntity entity)
            {
                base.CopyTo(entity);
                LinearEntity2 linear = (LinearEntity2)entity;
                linear.LineStyle = m_LineStyle;
                linear.Weight = m_Weight;
                linear.LineTypeScale = m_LineTypeScale;
            }
        }
    }

    /// <summary>
    /// A 3D line from V1 to V2.
    /// </summary>
    public partial class Line : LinearEntity2
    {
        public Point3D V1 { get; set; }

        public Point3D V2 { get; set; }

        internal override bool IsValidLinework3d
        {
            get { return true; }
        }
    }

    /// <summary>
    /// A circle: centre and radius in the plane of its normal.
    /// </summary>
    public partial class Circle : LinearEntity2
    {
        public Point3D CenterPoint { get; set; }

        public double Radius { get; set; }

        internal override bool IsValidLinework3d
        {
            get { return Radius > 0; }
        }
    }

    /// <summary>
    /// An arc: centre, radius, start and end angle (radians, counter-clockwise from the X axis).
    /// </summary>
    public partial class Arc : LinearEntity2
    {
        public Point3D CenterPoint { get; set; }

        public double Radius { get; set; }

        public double StartAngle { get; set; }

        public double EndAngle { get; set; }

        internal override bool IsValidLinework3d
        {
            get { return Radius > 0; }
        }
    }

    public enum Cad2DPolylineType
    {
        SimplePolyline,
        CurveFitPolyline,
        QuadraticSplinePolyline,
        CubicSplinePolyline
    }

    public partial class PolyLineBase
    {
#pragma warning disable CS0282 // the node's fields have no layout to keep
        public partial struct PolyLineNode
        {
            private double? z;

            /// <summary>
            /// The node's elevation; NaN when not set (then the polyline's Elevation holds).
            /// </summary>
            public double Z
            {
                get { return z ?? double.NaN; }
                set { z = value; }
            }
        }
#pragma warning restore CS0282
    }

    public partial class PolyLine
    {
        public bool LineTypeGeneration { get; set; }

        public Cad2DPolylineType Type { get; set; }
    }

    /// <summary>
    /// A lightweight polyline: its record's vertices (X, Y, bulge, widths) at the record's elevation.
    /// </summary>
    public partial class LwPolyLine : LinearEntity2
    {
        public LwPolyLineData Data
        {
            get { return (LwPolyLineData)Record; }
        }

        internal override bool IsValidLinework3d
        {
            get { return Data != null && Data.m_VertexList.Count >= 2; }
        }

        public partial class LwNode
        {
            public double X { get; set; }

            public double Y { get; set; }

            public double StartWidth { get; set; }

            public double EndWidth { get; set; }

            public double Bulge { get; set; }
        }

        public partial class LwPolyLineData : LinearData
        {
            public bool m_Closed;
            public double m_ConstantWidth;
            public double m_Elevation;
            public bool m_LineTypeGeneration;
            public List<LwNode> m_VertexList = new List<LwNode>();
        }
    }

    public partial class Point
    {
        public PointData Data
        {
            get { return (PointData)Record; }
        }

        public partial class PointData : ViewEntityWithExtrusion.ViewableData
        {
            public Point3D m_Point0;
            public double m_ucsxAngle;

            internal override void CopyTo(ViewableEntity entity)
            {
                base.CopyTo(entity);
                ((Point)entity).Point0 = m_Point0;
            }
        }
    }
}
