// Stands in for IxMilia.Dxf (not served here): the CIRCLE entity.
namespace IxMilia.Dxf.Entities
{
    /// <summary>
    /// CIRCLE: centre (10), radius (40), thickness (39), normal (210).
    /// </summary>
    public class DxfCircle : DxfEntity
    {
        public override DxfEntityType EntityType { get => DxfEntityType.Circle; }
        public DxfPoint Center { get; set; }
        public double Radius { get; set; }
        public double Thickness { get; set; }
        public DxfVector Normal { get; set; } = DxfVector.ZAxis;

        internal override void ApplyCodePair(DxfCodePair pair)
        {
            switch (pair.Code)
            {
                case 10: case 20: case 30:
                    Center = Center.With(pair);
                    break;
                case 40:
                    Radius = pair.Number;
                    break;
                case 39:
                    Thickness = pair.Number;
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
