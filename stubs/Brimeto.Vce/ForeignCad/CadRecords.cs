// Stand-in for the host CAD framework (Brimeto.Vce.ForeignCad, TextStyle of Core.Components): the other
// CAD entities a DXF import makes (text, ellipse, solid, trace, 3D face, xline, mline, leader, spline).
// Each is created from its data record by CreateEntity and keeps that record (Data); no renderer.
using System.Collections.Generic;
using Brimeto.Vce.Core.Components;
using Brimeto.Vce.Geometry;

namespace Brimeto.Vce.Core.Components
{
    /// <summary>
    /// A text style of the project.
    /// </summary>
    public partial class TextStyle : Transactions.SnapInTransact
    {
        public string Name { get; set; }

        public enum TextJustification
        {
            Bottom_Left,
            Bottom_Center,
            Bottom_Right,
            Bottom_Aligned,
            Bottom_Fill,
            Bottom_Fit,
            Middle_Left,
            Middle_Center,
            Middle_Right,
            Center_Left,
            Center_Center,
            Center_Right,
            Top_Left,
            Top_Center,
            Top_Right
        }
    }
}

namespace Brimeto.Vce.ForeignCad
{
    public enum LeaderType
    {
        StraightLine,
        ArcSpline,
        StraightHook,
        ArcsplineHook
    }

    public enum FlowDirection
    {
        ByStyle,
        LeftToRight,
        TopToBottomColumn,
        RightToLeft,
        BottomToTop,
        TopToBottomRow
    }

    public enum LineSpacingStyle
    {
        AtLeast,
        Exact
    }

    public enum KnotParamType
    {
        Chord,
        Centripetal,
        Uniform
    }

    /// <summary>
    /// A single-line text.
    /// </summary>
    public partial class Text : ViewEntityWithExtrusion
    {
        public TextData Data
        {
            get { return (TextData)Record; }
        }

        public partial class TextData : ViewEntityWithExtrusion.ViewableData
        {
            public double m_Height;
            public double m_WidthFactor;
            public double m_ObliqueAngle;
            public bool m_WhiteOut;
            public Point3D m_Point0;
            public uint m_TextStyleSerial;
            public string m_TextString;
            public double m_RotateAngle;
            public bool m_BackWard;
            public TextStyle.TextJustification m_Alignment;
            public Point3D m_AlignmentPoint;
        }
    }

    /// <summary>
    /// A multi-line text in a box.
    /// </summary>
    public partial class MText : ViewEntityWithExtrusion
    {
        public MTextData Data
        {
            get { return (MTextData)Record; }
        }

        public partial class MTextData : ViewEntityWithExtrusion.ViewableData
        {
            public double m_Height;
            public Point3D m_Point0;
            public string m_TextString;
            public int m_AttachPoint;
            public double m_BoxWidth;
            public double m_BoxHeight;
            public FlowDirection m_DrawDirection;
            public LineSpacingStyle m_LineSpacingStyle;
            public double m_LineWidth;
            public double m_LineSpacingFactor;
            public double m_Rotation;
            public bool m_AddWhiteOut;
            public uint m_TextStyleSerial;
            public double m_ObliqueAngle;
            public double m_WidthFactor;
        }
    }

    /// <summary>
    /// An ellipse (or elliptic arc): centre, major and minor axis vectors, start and end angle.
    /// </summary>
    public partial class Ellipse : LinearEntity2
    {
        public EllipseData Data
        {
            get { return (EllipseData)Record; }
        }

        public partial class EllipseData : LinearData
        {
            public Point3D m_CenterPoint;
            public Vector3D m_MajorAxis;
            public Vector3D m_MinorAxis;
            public double m_StartAngle;
            public double m_EndAngle;
        }
    }

    /// <summary>
    /// A filled quadrilateral.
    /// </summary>
    public partial class Solid : LinearEntity2
    {
        public SolidData Data
        {
            get { return (SolidData)Record; }
        }

        public partial class SolidData : LinearData
        {
            public Point3D m_Point0;
            public Point3D m_Point1;
            public Point3D m_Point2;
            public Point3D m_Point3;
        }
    }

    /// <summary>
    /// A wide line segment given by its four corners.
    /// </summary>
    public partial class Trace : LinearEntity2
    {
        public TraceData Data
        {
            get { return (TraceData)Record; }
        }

        public partial class TraceData : LinearData
        {
            public Point3D m_Point0;
            public Point3D m_Point1;
            public Point3D m_Point2;
            public Point3D m_Point3;
        }
    }

    /// <summary>
    /// A 3D face: four corners and which edges are invisible.
    /// </summary>
    public partial class Face3D : LinearEntity2
    {
        public ThreeDFaceData Data
        {
            get { return (ThreeDFaceData)Record; }
        }

        public partial class ThreeDFaceData : LinearData
        {
            public Point3D m_Point0;
            public Point3D m_Point1;
            public Point3D m_Point2;
            public Point3D m_Point3;
            public bool m_VisibilityEdge1;
            public bool m_VisibilityEdge2;
            public bool m_VisibilityEdge3;
            public bool m_VisibilityEdge4;
        }
    }

    /// <summary>
    /// An infinite line through a point along a unit vector.
    /// </summary>
    public partial class XLine : LinearEntity2
    {
        public XLineData Data
        {
            get { return (XLineData)Record; }
        }

        public partial class XLineData : LinearData
        {
            public Vector3D m_UnitVector;
            public Point3D m_Point0;
        }
    }

    /// <summary>
    /// A multiline: base point, style, scale, justification and vertices.
    /// </summary>
    public partial class MLine : LinearEntity2
    {
        public MLineData Data
        {
            get { return (MLineData)Record; }
        }

        public partial class MLineData : LinearData
        {
            public Point3D m_BasePoint;
            public double m_Scale;
            public short m_Justification;
            public string m_StyleName;
            public List<Point3D> m_VertexList = new List<Point3D>();
            public bool m_OpenClosed;
        }
    }

    /// <summary>
    /// A leader: its points and kind.
    /// </summary>
    public partial class Leader : LinearEntity2
    {
        public LeaderData Data
        {
            get { return (LeaderData)Record; }
        }

        public partial class LeaderData : LinearData
        {
            public string m_DimStyleName;
            public LeaderType m_LeaderType;
            public List<Point3D> m_Points = new List<Point3D>();
        }
    }

    /// <summary>
    /// A NURBS definition: degree, flags, control points, knots, weights and tolerances.
    /// </summary>
    public partial class NurbsData
    {
        public NurbsData(int degree, bool rational, bool closed, bool periodic, Point3D[] controlPoints, double[] knots, double[] weights, double controlPointTolerance, double knotTolerance)
        {
            Degree = degree;
            Rational = rational;
            Closed = closed;
            Periodic = periodic;
            ControlPoints = controlPoints;
            Knots = knots;
            Weights = weights;
            ControlPointTolerance = controlPointTolerance;
            KnotTolerance = knotTolerance;
        }

        public int Degree { get; private set; }

        public bool Rational { get; private set; }

        public bool Closed { get; private set; }

        public bool Periodic { get; private set; }

        public Point3D[] ControlPoints { get; private set; }

        public double[] Knots { get; private set; }

        public double[] Weights { get; private set; }

        public double ControlPointTolerance { get; private set; }

        public double KnotTolerance { get; private set; }
    }

    /// <summary>
    /// A spline given by fit points and end tangents.
    /// </summary>
    public partial class FitData
    {
        public FitData(int degree, KnotParamType knotParam, double fitTolerance, Point3D[] fitPoints, Vector3D startTangent, Vector3D endTangent)
        {
            Degree = degree;
            KnotParam = knotParam;
            FitTolerance = fitTolerance;
            FitPoints = fitPoints;
            StartTangent = startTangent;
            EndTangent = endTangent;
        }

        public int Degree { get; private set; }

        public KnotParamType KnotParam { get; private set; }

        public double FitTolerance { get; private set; }

        public Point3D[] FitPoints { get; private set; }

        public Vector3D StartTangent { get; private set; }

        public Vector3D EndTangent { get; private set; }
    }

    /// <summary>
    /// A spline: its NURBS and/or fit definition.
    /// </summary>
    public partial class Spline : LinearEntity2
    {
        public SplineData Data
        {
            get { return (SplineData)Record; }
        }

        /// <summary>
        /// Builds the drawable B-spline from the definition. The stand-in draws nothing; it keeps the data as given.
        /// </summary>
        public void CreateBSplineDefinition()
        {
        }

        public partial class SplineData : LinearData
        {
            public NurbsData NurbsData;
            public FitData FitData;
        }
    }
}
