// Stands in for IxMilia.Dxf (not served here): the SPLINE entity.
using System.Collections.Generic;

namespace IxMilia.Dxf.Entities
{
    /// <summary>
    /// SPLINE: flags (70: 1 closed, 2 periodic, 4 rational), degree (71), knots (40), control points (10),
    /// fit points (11), tolerances (42/43/44), start and end tangents (12/13).
    /// </summary>
    public class DxfSpline : DxfEntity
    {
        public override DxfEntityType EntityType { get => DxfEntityType.Spline; }
        public bool IsClosed { get; set; }
        public bool IsPeriodic { get; set; }
        public bool IsRational { get; set; }
        public int DegreeOfCurve { get; set; } = 3;
        public IList<double> KnotValues { get; } = new List<double>();
        public IList<DxfPoint> ControlPoints { get; } = new List<DxfPoint>();
        public IList<DxfPoint> FitPoints { get; } = new List<DxfPoint>();
        public int NumberOfControlPoints { get => ControlPoints.Count; }
        public int NumberOfFitPoints { get => FitPoints.Count; }
        public double KnotTolerance { get; set; } = 0.0000001;
        public double ControlPointTolerance { get; set; } = 0.0000001;
        public double FitTolerance { get; set; } = 0.0000000001;
        public DxfPoint StartTangent { get; set; }
        public DxfPoint EndTangent { get; set; }

        internal override void ApplyCodePair(DxfCodePair pair)
        {
            switch (pair.Code)
            {
                // Only bits 1, 2 and 4 are read here, while IxMilia.Dxf also exposes the planar
                // (8) and linear (16) bits.
                case 70:
                    IsClosed = (pair.Integer & 1) != 0;
                    IsPeriodic = (pair.Integer & 2) != 0;
                    IsRational = (pair.Integer & 4) != 0;
                    break;
                case 71:
                    DegreeOfCurve = pair.Integer;
                    break;
                case 40:
                    KnotValues.Add(pair.Number);
                    break;
                case 10: case 20: case 30:
                    AddOrSet(ControlPoints, pair);
                    break;
                case 11: case 21: case 31:
                    AddOrSet(FitPoints, pair);
                    break;
                case 42:
                    KnotTolerance = pair.Number;
                    break;
                case 43:
                    ControlPointTolerance = pair.Number;
                    break;
                case 44:
                    FitTolerance = pair.Number;
                    break;
                case 12: case 22: case 32:
                    StartTangent = StartTangent.With(pair);
                    break;
                case 13: case 23: case 33:
                    EndTangent = EndTangent.With(pair);
                    break;
                // Weights (41) reach the base here and are dropped by this stub, while IxMilia.Dxf
                // keeps them in a list for rational splines.
                default:
                    base.ApplyCodePair(pair);
                    break;
            }
        }
    }
}
