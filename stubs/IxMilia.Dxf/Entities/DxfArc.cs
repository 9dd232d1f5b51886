// Stands in for IxMilia.Dxf (not served here): the ARC entity.
namespace IxMilia.Dxf.Entities
{
    /// <summary>
    /// ARC: a circle with start (50) and end (51) angles in degrees.
    /// </summary>
    public class DxfArc : DxfCircle
    {
        public override DxfEntityType EntityType { get => DxfEntityType.Arc; }
        public double StartAngle { get; set; }
        public double EndAngle { get; set; } = 360.0;

        internal override void ApplyCodePair(DxfCodePair pair)
        {
            switch (pair.Code)
            {
                case 50:
                    StartAngle = pair.Number;
                    break;
                case 51:
                    EndAngle = pair.Number;
                    break;
                default:
                    base.ApplyCodePair(pair);
                    break;
            }
        }
    }
}
