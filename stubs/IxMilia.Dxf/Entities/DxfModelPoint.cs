// Stands in for IxMilia.Dxf (not served here): the POINT entity.
namespace IxMilia.Dxf.Entities
{
    /// <summary>
    /// POINT: location (10), thickness (39), extrusion (210), angle of the X axis (50, degrees).
    /// </summary>
    public class DxfModelPoint : DxfEntity
    {
        public override DxfEntityType EntityType { get => DxfEntityType.ModelPoint; }
        public DxfPoint Location { get; set; }
        public double Thickness { get; set; }
        public DxfVector ExtrusionDirection { get; set; } = DxfVector.ZAxis;
        public double Angle { get; set; }

        internal override void ApplyCodePair(DxfCodePair pair)
        {
            switch (pair.Code)
            {
                case 10: case 20: case 30:
                    Location = Location.With(pair);
                    break;
                case 39:
                    Thickness = pair.Number;
                    break;
                case 210: case 220: case 230:
                    ExtrusionDirection = ExtrusionDirection.With(pair);
                    break;
                case 50:
                    Angle = pair.Number;
                    break;
                default:
                    base.ApplyCodePair(pair);
                    break;
            }
        }
    }
}
