// Stands in for IxMilia.Dxf (not served here): the LEADER entity.
using System.Collections.Generic;

namespace IxMilia.Dxf.Entities
{
    /// <summary>
    /// LEADER: dimension style (3), arrowhead flag (71), path type (72), annotation type (73),
    /// vertices (10, repeated), normal (210).
    /// </summary>
    public class DxfLeader : DxfEntity
    {
        public override DxfEntityType EntityType { get => DxfEntityType.Leader; }
        public string DimensionStyleName { get; set; } = "STANDARD";
        public bool UseArrowheads { get; set; } = true;
        public DxfLeaderPathType PathType { get; set; } = DxfLeaderPathType.Straight;
        public DxfLeaderCreationAnnotationType AnnotationType { get; set; } = DxfLeaderCreationAnnotationType.Redimension;
        public IList<DxfPoint> Vertices { get; } = new List<DxfPoint>();
        public DxfVector Normal { get; set; } = DxfVector.ZAxis;

        internal override void ApplyCodePair(DxfCodePair pair)
        {
            switch (pair.Code)
            {
                case 3:
                    DimensionStyleName = pair.Value;
                    break;
                case 71:
                    UseArrowheads = pair.Integer != 0;
                    break;
                case 72:
                    PathType = (DxfLeaderPathType)pair.Integer;
                    break;
                case 73:
                    AnnotationType = (DxfLeaderCreationAnnotationType)pair.Integer;
                    break;
                case 10: case 20: case 30:
                    AddOrSet(Vertices, pair);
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
