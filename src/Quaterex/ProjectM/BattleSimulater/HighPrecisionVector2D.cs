/*
 * A two-dimensional point with 64-bit integer coordinates, plus the squared distance between two
 * points, which avoids a square root.
 */
namespace Quaterex.ProjectM.BattleSimulater
{
    public struct HighPrecisionVector2D
    {
        public long X;
        public long Y;

        public HighPrecisionVector2D(long x, long y)
        {
            X = x;
            Y = y;
        }

        public static long HighPrecisionDistancePow(HighPrecisionVector2D src, HighPrecisionVector2D dest)
        {
            return (src.X - dest.X) * (src.X - dest.X) + (src.Y - dest.Y) * (src.Y - dest.Y);
        }
    }
}
