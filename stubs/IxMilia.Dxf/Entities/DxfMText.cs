// Stands in for IxMilia.Dxf (not served here): the MTEXT entity.
namespace IxMilia.Dxf.Entities
{
    /// <summary>
    /// MTEXT: text (3 chunks, then 1), style (7), insertion point (10), height (40), horizontal width (42),
    /// vertical height (43), line spacing factor (44), column width (48 after the AcDbMText marker),
    /// rotation (50), attachment point (71), drawing direction (72), line spacing style (73),
    /// background fill (90), extrusion (210).
    /// </summary>
    public class DxfMText : DxfEntity
    {
        private bool inMTextData;

        public override DxfEntityType EntityType { get => DxfEntityType.MText; }
        public string Text { get; set; } = string.Empty;
        public string TextStyleName { get; set; } = "STANDARD";
        public DxfPoint InsertionPoint { get; set; }
        public double InitialTextHeight { get; set; } = 1.0;
        public double HorizontalWidth { get; set; }
        public double VerticalHeight { get; set; }
        public double LineSpacingFactor { get; set; } = 1.0;
        public double ColumnWidth { get; set; }
        public double RotationAngle { get; set; }
        public int AttachmentPoint { get; set; } = 1;
        public DxfDrawingDirection DrawingDirection { get; set; } = DxfDrawingDirection.LeftToRight;
        public DxfMTextLineSpacingStyle LineSpacingStyle { get; set; } = DxfMTextLineSpacingStyle.AtLeast;
        public DxfBackgroundFillSetting BackgroundFillSetting { get; set; } = DxfBackgroundFillSetting.NoFill;
        public DxfVector ExtrusionDirection { get; set; } = DxfVector.ZAxis;

        internal override void ApplyCodePair(DxfCodePair pair)
        {
            switch (pair.Code)
            {
                case 100:
                    inMTextData = pair.Value.Trim() == "AcDbMText";
                    break;
                case 1: case 3:
                    Text += pair.Value;
                    break;
                case 7:
                    TextStyleName = pair.Value;
                    break;
                case 10: case 20: case 30:
                    InsertionPoint = InsertionPoint.With(pair);
                    break;
                case 40:
                    InitialTextHeight = pair.Number;
                    break;
                case 42:
                    HorizontalWidth = pair.Number;
                    break;
                case 43:
                    VerticalHeight = pair.Number;
                    break;
                case 44:
                    LineSpacingFactor = pair.Number;
                    break;
                case 48:
                    if (inMTextData)
                        ColumnWidth = pair.Number;
                    else
                        base.ApplyCodePair(pair);
                    break;
                case 50:
                    RotationAngle = pair.Number;
                    break;
                case 71:
                    AttachmentPoint = pair.Integer;
                    break;
                case 72:
                    DrawingDirection = (DxfDrawingDirection)pair.Integer;
                    break;
                case 73:
                    LineSpacingStyle = (DxfMTextLineSpacingStyle)pair.Integer;
                    break;
                case 90:
                    BackgroundFillSetting = (DxfBackgroundFillSetting)pair.Integer;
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
