// Stands in for IxMilia.Dxf (not served here): the SOLID entity.
namespace IxMilia.Dxf.Entities
{
    /// <summary>
    /// SOLID: corners (10-13), thickness (39), extrusion (210).
    /// </summary>
    public class DxfSolid : DxfEntity
    {
        public override DxfEntityType EntityType { get => DxfEntityType.Solid; }
        public DxfPoint FirstCorner { get; set; }
        public DxfPoint SecondCorner { get; set; }
        public DxfPoint ThirdCorner { get; set; }
        public DxfPoint FourthCorner { get; set; }
        public double Thickness { get; set; }
        public DxfVector ExtrusionDirection { get; set; } = DxfVector.ZAxis;

        internal override void ApplyCodePair(DxfCodePair pair)
        {
            switch (pair.Code)
            {
                case 10: case 20: case 30:
                    FirstCorner = FirstCorner.With(pair);
                    break;
                case 11: case 21: case 31:
                    SecondCorner = SecondCorner.With(pair);
                    break;
                case 12: case 22: case 32:
                    ThirdCorner = ThirdCorner.With(pair);
                    break;
                case 13: case 23: case 33:
                    FourthCorner = FourthCorner.With(pair);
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
