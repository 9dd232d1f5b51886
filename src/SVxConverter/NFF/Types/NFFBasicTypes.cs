/*
 * Plain coordinate and rectangle structs; the absolute rectangle holds doubles, while the relative
 * types, including the real coordinate, hold ints.
 */
namespace SVxConverter.NFF.Types
{
    public struct TNFFRelative2dIntCoordinate
    {
        public int X, Y;
    }

    public struct TNFFRelative2dIntRectangle
    {
        public int MinX, MinY, MaxX, MaxY;
    }

    public struct TNFFAbsolute2dRectangle
    {
        public double MinX, MinY, MaxX, MaxY;
    }

    public struct TNFFRelative2dRealCoordinate
    {
        public int X, Y;
    }
}
