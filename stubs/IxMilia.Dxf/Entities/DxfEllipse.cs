// Stands in for IxMilia.Dxf (not served here): the ELLIPSE entity.
using System;

namespace IxMilia.Dxf.Entities
{
    /// <summary>
    /// ELLIPSE: centre (10), major axis relative to the centre (11), minor/major ratio (40),
    /// start and end parameters (41/42, radians), normal (210).
    /// </summary>
    public class DxfEllipse : DxfEntity
    {
        public override DxfEntityType EntityType { get => DxfEntityType.Ellipse; }
        public DxfPoint Center { get; set; }
        public DxfVector MajorAxis { get; set; }
        public double MinorAxisRatio { get; set; } = 1.0;
        public double StartParameter { get; set; }
        public double EndParameter { get; set; } = 2.0 * Math.PI;
        public DxfVector Normal { get; set; } = DxfVector.ZAxis;

        internal override void ApplyCodePair(DxfCodePair pair)
        {
            switch (pair.Code)
            {
                case 10: case 20: case 30:
                    Center = Center.With(pair);
                    break;
                case 11: case 21: case 31:
                    MajorAxis = MajorAxis.With(pair);
                    break;
                case 40:
                    MinorAxisRatio = pair.Number;
                    break;
                case 41:
                    StartParameter = pair.Number;
                    break;
                case 42:
                    EndParameter = pair.Number;
                    break;
                case 210: case 220: case 230:
                    Normal = Normal.With(pair);
                    break;
                default:
                    base.ApplyCodePair(pair);
                    break;
            }
        }
    }
}
