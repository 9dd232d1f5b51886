// Stands in for IxMilia.Dxf (not served here): the INSERT entity (block reference).
namespace IxMilia.Dxf.Entities
{
    /// <summary>
    /// INSERT: block name (2), location (10), rotation (50, degrees), extrusion (210).
    /// </summary>
    public class DxfInsert : DxfEntity
    {
        public override DxfEntityType EntityType { get => DxfEntityType.Insert; }
        public string Name { get; set; }
        public DxfPoint Location { get; set; }
        public double Rotation { get; set; }
        public DxfVector ExtrusionDirection { get; set; } = DxfVector.ZAxis;

        internal override void ApplyCodePair(DxfCodePair pair)
        {
            switch (pair.Code)
            {
                case 2:
                    Name = pair.Value;
                    break;
                case 10: case 20: case 30:
                    Location = Location.With(pair);
                    break;
                case 50:
                    Rotation = pair.Number;
                    break;
                case 210: case 220: case 230:
                    ExtrusionDirection = ExtrusionDirection.With(pair);
                    break;
                // Scale factors (41/42/43) and column and row counts reach the base here and are
                // dropped by this stub, while IxMilia.Dxf's DxfInsert keeps them.
                default:
                    base.ApplyCodePair(pair);
                    break;
            }
        }
    }
}
