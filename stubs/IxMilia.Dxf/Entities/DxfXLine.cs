// Stands in for IxMilia.Dxf (not served here): the XLINE entity.
namespace IxMilia.Dxf.Entities
{
    /// <summary>
    /// XLINE: first point (10), unit direction (11).
    /// </summary>
    public class DxfXLine : DxfEntity
    {
        public override DxfEntityType EntityType { get => DxfEntityType.XLine; }
        public DxfPoint FirstPoint { get; set; }
        public DxfVector UnitDirectionVector { get; set; }

        internal override void ApplyCodePair(DxfCodePair pair)
        {
            switch (pair.Code)
            {
                case 10: case 20: case 30:
                    FirstPoint = FirstPoint.With(pair);
                    break;
                case 11: case 21: case 31:
                    UnitDirectionVector = UnitDirectionVector.With(pair);
                    break;
                default:
                    base.ApplyCodePair(pair);
                    break;
            }
        }
    }
}
