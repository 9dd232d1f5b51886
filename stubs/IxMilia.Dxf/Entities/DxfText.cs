// Stands in for IxMilia.Dxf (not served here): the TEXT entity.
namespace IxMilia.Dxf.Entities
{
    /// <summary>
    /// TEXT: value (1), style (7), location (10), second alignment point (11), height (40), width factor (41),
    /// rotation (50) and oblique angle (51) in degrees, flags (71: 2 backward), justification (72/73),
    /// thickness (39), normal (210).
    /// </summary>
    public class DxfText : DxfEntity
    {
        public override DxfEntityType EntityType { get => DxfEntityType.Text; }
        public string Value { get; set; }
        public string TextStyleName { get; set; } = "STANDARD";
        public DxfPoint Location { get; set; }
        public DxfPoint SecondAlignmentPoint { get; set; }
        public double TextHeight { get; set; } = 1.0;
        public double RelativeXScaleFactor { get; set; } = 1.0;
        public double Rotation { get; set; }
        public double ObliqueAngle { get; set; }
        public bool IsTextBackward { get; set; }
        public DxfHorizontalTextJustification HorizontalTextJustification { get; set; }
        public DxfVerticalTextJustification VerticalTextJustification { get; set; }
        public double Thickness { get; set; }
        public DxfVector Normal { get; set; } = DxfVector.ZAxis;

        internal override void ApplyCodePair(DxfCodePair pair)
        {
            switch (pair.Code)
            {
                case 1:
                    Value = pair.Value;
                    break;
                case 7:
                    TextStyleName = pair.Value;
                    break;
                case 10: case 20: case 30:
                    Location = Location.With(pair);
                    break;
                case 11: case 21: case 31:
                    SecondAlignmentPoint = SecondAlignmentPoint.With(pair);
                    break;
                case 40:
                    TextHeight = pair.Number;
                    break;
                case 41:
                    RelativeXScaleFactor = pair.Number;
                    break;
                case 50:
                    Rotation = pair.Number;
                    break;
                case 51:
                    ObliqueAngle = pair.Number;
                    break;
                // Only bit 2 is read, so bit 4, which IxMilia.Dxf exposes as upside-down text, is
                // dropped by this stub.
                case 71:
                    IsTextBackward = (pair.Integer & 2) != 0;
                    break;
                case 72:
                    HorizontalTextJustification = (DxfHorizontalTextJustification)pair.Integer;
                    break;
                case 73:
                    VerticalTextJustification = (DxfVerticalTextJustification)pair.Integer;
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
