using System;
using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.BattleSimulater
{
    /// <summary>
    /// A point of the battle field in whole units. A struct, so a copy can be changed without
    /// moving the actor it came from.
    /// </summary>
    public struct Vector2D
    {
        public int X;
        public int Y;

        public Vector2D(int x, int y)
        {
            X = x;
            Y = y;
        }

        public static long DistancePow(Vector2D src, Vector2D dest)
        {
            return HighPrecisionVector2D.HighPrecisionDistancePow(new HighPrecisionVector2D(src.X, src.Y), new HighPrecisionVector2D(dest.X, dest.Y));
        }

        public static int Distance(Vector2D src, Vector2D dest)
        {
            return (int)Math.Sqrt(DistancePow(src, dest));
        }

        /// <summary>
        /// 1 when dest lies at or to the right of src on X, else -1.
        /// </summary>
        public static int DirectionOfX(Vector2D src, Vector2D dest)
        {
            return dest.X >= src.X ? 1 : -1;
        }

        /// <summary>
        /// Moves src along X toward destX by speedPerSecond for detalTime ms, without passing destX.
        /// </summary>
        public static Vector2D InterpolateInX(Vector2D src, int destX, int speedPerSecond, int detalTime)
        {
            int step = (int)((long)speedPerSecond * detalTime / 1000);
            int dx = destX - src.X;
            src.X = Math.Abs(dx) <= step ? destX : src.X + Math.Sign(dx) * step;
            return src;
        }
    }

    /// <summary>
    /// The field: three lines along X, team 0 on the left facing +X, team 1 on the right facing -X.
    /// The grids are the part of the field the fight happens in; monsters enter from outside them.
    /// The sizes are this simulator's own choice (the code shows none).
    /// </summary>
    public static class BattleFieldDefine
    {
        public static readonly int[] TeamDirections = { 1, -1 };

        public const int LineCount = 3;
        public const int LineSpace = 200;
        public const int GridXMax = 1000;
        public const int MonsterEnterX = 1300;

        public static int GetLineY(int line)
        {
            return (line - 1) * LineSpace;
        }

        public static bool IsLocationInGrids(Vector2D location)
        {
            return Math.Abs(location.X) <= GridXMax && Math.Abs(location.Y) <= LineSpace * LineCount / 2;
        }

        /// <summary>
        /// Where the team's card of a slot stands: slot n on line n % 3; melee cards in front,
        /// shooters and healers behind them.
        /// </summary>
        public static Vector2D GetBaseLocation(int teamId, int slotIndex, ProfessionType professionType)
        {
            int x = (professionType == ProfessionType.Shooter || professionType == ProfessionType.Healer) ? 800 : 500;
            x += slotIndex / LineCount * 100;
            return new Vector2D(-x * TeamDirections[teamId], GetLineY(slotIndex % LineCount));
        }
    }
}
