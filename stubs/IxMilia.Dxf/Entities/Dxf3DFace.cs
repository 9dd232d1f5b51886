// Stands in for IxMilia.Dxf (not served here): the 3DFACE entity.
namespace IxMilia.Dxf.Entities
{
    /// <summary>
    /// 3DFACE: corners (10-13), invisible edges (70: 1, 2, 4, 8).
    /// </summary>
    public class Dxf3DFace : DxfEntity
    {
        public override DxfEntityType EntityType { get => DxfEntityType.Face; }
        public DxfPoint FirstCorner { get; set; }
        public DxfPoint SecondCorner { get; set; }
        public DxfPoint ThirdCorner { get; set; }
        public DxfPoint FourthCorner { get; set; }
        public bool IsFirstEdgeInvisible { get; set; }
        public bool IsSecondEdgeInvisible { get; set; }
        public bool IsThirdEdgeInvisible { get; set; }
        public bool IsFourthEdgeInvisible { get; set; }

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
                case 70:
                    IsFirstEdgeInvisible = (pair.Integer & 1) != 0;
                    IsSecondEdgeInvisible = (pair.Integer & 2) != 0;
                    IsThirdEdgeInvisible = (pair.Integer & 4) != 0;
                    IsFourthEdgeInvisible = (pair.Integer & 8) != 0;
                    break;
                default:
                    base.ApplyCodePair(pair);
                    break;
            }
        }
    }
}
