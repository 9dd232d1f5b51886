// Stands in for IxMilia.Dxf (not served here): the MLINE entity.
using System.Collections.Generic;

namespace IxMilia.Dxf.Entities
{
    /// <summary>
    /// MLINE: style name (2), scale (40), justification (70), flags (71: 2 closed), start point (10),
    /// vertex count (72), vertices (11, repeated).
    /// </summary>
    public class DxfMLine : DxfEntity
    {
        public override DxfEntityType EntityType { get => DxfEntityType.MLine; }
        public string StyleName { get; set; } = "STANDARD";
        public double ScaleFactor { get; set; } = 1.0;
        public int Justification { get; set; }
        public bool IsClosed { get; set; }
        public DxfPoint StartPoint { get; set; }
        public int VertexCount { get; set; }
        public IList<DxfPoint> Vertices { get; } = new List<DxfPoint>();

        internal override void ApplyCodePair(DxfCodePair pair)
        {
            switch (pair.Code)
            {
                case 2:
                    StyleName = pair.Value;
                    break;
                case 40:
                    ScaleFactor = pair.Number;
                    break;
                case 70:
                    Justification = pair.Integer;
                    break;
                case 71:
                    IsClosed = (pair.Integer & 2) != 0;
                    break;
                case 10: case 20: case 30:
                    StartPoint = StartPoint.With(pair);
                    break;
                case 72:
                    VertexCount = pair.Integer;
                    break;
                case 11: case 21: case 31:
                    AddOrSet(Vertices, pair);
                    break;
                default:
                    base.ApplyCodePair(pair);
                    break;
            }
        }
    }
}
