// Stands in for IxMilia.Dxf (not served here): the LWPOLYLINE entity and its vertices.
using System.Collections.Generic;

namespace IxMilia.Dxf.Entities
{
    /// <summary>
    /// LWPOLYLINE: flags (70: 1 closed, 128 linetype generation), constant width (43), elevation (38),
    /// thickness (39), extrusion (210); each 10 starts a vertex, 20/40/41/42 belong to it.
    /// </summary>
    public class DxfLwPolyline : DxfEntity
    {
        public override DxfEntityType EntityType { get => DxfEntityType.LwPolyline; }
        public bool IsClosed { get; set; }
        public bool IsPLineGen { get; set; }
        public double ConstantWidth { get; set; }
        public double Elevation { get; set; }
        public double Thickness { get; set; }
        public DxfVector ExtrusionDirection { get; set; } = DxfVector.ZAxis;
        public IList<DxfLwPolylineVertex> Vertices { get; } = new List<DxfLwPolylineVertex>();

        internal override void ApplyCodePair(DxfCodePair pair)
        {
            var last = Vertices.Count > 0 ? Vertices[Vertices.Count - 1] : null;
            switch (pair.Code)
            {
                case 70:
                    IsClosed = (pair.Integer & 1) != 0;
                    IsPLineGen = (pair.Integer & 128) != 0;
                    break;
                case 43:
                    ConstantWidth = pair.Number;
                    break;
                case 38:
                    Elevation = pair.Number;
                    break;
                case 39:
                    Thickness = pair.Number;
                    break;
                case 210: case 220: case 230:
                    ExtrusionDirection = ExtrusionDirection.With(pair);
                    break;
                case 10:
                    Vertices.Add(new DxfLwPolylineVertex { X = pair.Number });
                    break;
                case 20:
                    if (last != null)
                        last.Y = pair.Number;
                    break;
                case 40:
                    if (last != null)
                        last.StartingWidth = pair.Number;
                    break;
                case 41:
                    if (last != null)
                        last.EndingWidth = pair.Number;
                    break;
                case 42:
                    if (last != null)
                        last.Bulge = pair.Number;
                    break;
                default:
                    base.ApplyCodePair(pair);
                    break;
            }
        }
    }

    /// <summary>
    /// A LWPOLYLINE vertex.
    /// </summary>
    public class DxfLwPolylineVertex
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double StartingWidth { get; set; }
        public double EndingWidth { get; set; }
        public double Bulge { get; set; }
    }
}
