// Stands in for IxMilia.Dxf (not served here): the LINE entity.
namespace IxMilia.Dxf.Entities
{
    /// <summary>
    /// LINE: start (10), end (11), thickness (39), extrusion (210).
    /// </summary>
    public class DxfLine : DxfEntity
    {
        public override DxfEntityType EntityType { get => DxfEntityType.Line; }
        public DxfPoint P1 { get; set; }
        public DxfPoint P2 { get; set; }
        public double Thickness { get; set; }
        public DxfVector ExtrusionDirection { get; set; } = DxfVector.ZAxis;

        internal override void ApplyCodePair(DxfCodePair pair)
        {
            switch (pair.Code)
            {
                case 10: case 20: case 30:
                    P1 = P1.With(pair);
                    break;
                case 11: case 21: case 31:
                    P2 = P2.With(pair);
                    break;
                case 39:
                    Thickness = pair.Number;
                    break;
                case 210: case 220: case 230:
                    ExtrusionDirection = ExtrusionDirection.With(pair);
                    break;
                default:
                    base.ApplyCodePair(pair);
                    break;
            }
        }
    }
}
