// Stands in for IxMilia.Dxf (not served here): the POLYLINE entity and its VERTEX entities.
using System.Collections.Generic;

namespace IxMilia.Dxf.Entities
{
    /// <summary>
    /// POLYLINE: flags (70: 1 closed, 2 curve-fit vertices added, 128 linetype generation), elevation (30),
    /// thickness (39), normal (210), surface type (75); the VERTEX entities up to SEQEND.
    /// </summary>
    public class DxfPolyline : DxfEntity
    {
        public override DxfEntityType EntityType { get => DxfEntityType.Polyline; }
        public bool IsClosed { get; set; }
        public bool CurveFitVerticiesAdded { get; set; }
        public bool IsLineTypePatternGeneratedContinuously { get; set; }
        public double Elevation { get; set; }
        public double Thickness { get; set; }
        public DxfVector Normal { get; set; } = DxfVector.ZAxis;
        public DxfPolylineCurvedAndSmoothSurfaceType SurfaceType { get; set; }
        public IList<DxfVertex> Vertices { get; } = new List<DxfVertex>();

        internal override void ApplyCodePair(DxfCodePair pair)
        {
            switch (pair.Code)
            {
                // Only bits 1, 2 and 128 are read, so bits such as 8 (3D polyline) and 64
                // (polyface mesh), which IxMilia.Dxf exposes as properties, are lost in this stub.
                case 70:
                    IsClosed = (pair.Integer & 1) != 0;
                    CurveFitVerticiesAdded = (pair.Integer & 2) != 0;
                    IsLineTypePatternGeneratedContinuously = (pair.Integer & 128) != 0;
                    break;
                case 30:
                    Elevation = pair.Number;
                    break;
                case 39:
                    Thickness = pair.Number;
                    break;
                case 210: case 220: case 230:
                    Normal = Normal.With(pair);
                    break;
                case 75:
                    SurfaceType = (DxfPolylineCurvedAndSmoothSurfaceType)pair.Integer;
                    break;
                default:
                    base.ApplyCodePair(pair);
                    break;
            }
        }
    }

    /// <summary>
    /// A POLYLINE VERTEX: location (10), widths (40/41), bulge (42), flags (70: 16 spline frame
    /// control point, 32 3D polyline vertex).
    /// </summary>
    public class DxfVertex
    {
        public DxfPoint Location { get; set; }
        public double StartingWidth { get; set; }
        public double EndingWidth { get; set; }
        public double Bulge { get; set; }
        public int Flags { get; set; }
        public bool IsSplineFrameControlPoint { get => (Flags & 16) != 0; }
        public bool Is3DPolylineVertex { get => (Flags & 32) != 0; }

        /// <summary>
        /// Other codes, including the layer (8) and the face indices (71-74), are ignored for a
        /// vertex in this stub, while IxMilia.Dxf reads VERTEX as a full entity.
        /// </summary>
        internal void ApplyCodePair(DxfCodePair pair)
        {
            switch (pair.Code)
            {
                case 10: case 20: case 30:
                    Location = Location.With(pair);
                    break;
                case 40:
                    StartingWidth = pair.Number;
                    break;
                case 41:
                    EndingWidth = pair.Number;
                    break;
                case 42:
                    Bulge = pair.Number;
                    break;
                case 70:
                    Flags = pair.Integer;
                    break;
            }
        }
    }
}
