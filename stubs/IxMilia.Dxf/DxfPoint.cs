// Stands in for IxMilia.Dxf (not served here): the point and vector values of the entities.
namespace IxMilia.Dxf
{
    /// <summary>
    /// A point read from the group codes 1x/2x/3x of one family (10/20/30, 11/21/31, ...).
    /// </summary>
    public struct DxfPoint
    {
        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        internal DxfPoint(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        internal DxfPoint With(DxfCodePair pair)
        {
            int axis = Axis(pair.Code);
            return new DxfPoint(axis == 1 ? pair.Number : X, axis == 2 ? pair.Number : Y, axis == 3 ? pair.Number : Z);
        }

        internal static int Axis(int code)
        {
            return (code / 10) % 10;
        }
    }

    /// <summary>
    /// A direction (extrusion, normal, axis) read like a DxfPoint.
    /// </summary>
    public struct DxfVector
    {
        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        internal DxfVector(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        internal static DxfVector ZAxis { get => new DxfVector(0.0, 0.0, 1.0); }

        internal DxfVector With(DxfCodePair pair)
        {
            int axis = DxfPoint.Axis(pair.Code);
            return new DxfVector(axis == 1 ? pair.Number : X, axis == 2 ? pair.Number : Y, axis == 3 ? pair.Number : Z);
        }
    }
}
