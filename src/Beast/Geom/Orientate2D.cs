/*
 * Helpers for the Orientation2D enum: readable names, bitwise adding and removing of directions,
 * validity tests, and choosing a compass direction from one point towards another with an optional
 * dead zone. Add, Sub and Reverse treat the enum as bit flags. Orientate8 and Orientate4 return
 * only single named members, with north meaning y grows.
 */
using System;

namespace Beast.Geom
{
    public static class Orientate2D
    {
        /// <summary>
        /// Named members get fixed text; any other value, such as a combination built by Add, falls
        /// back to Enum.ToString.
        /// </summary>
        public static string toString(this Orientation2D o)
        {
            if (o == Orientation2D.NiL) return "NiL";
            else if (o == Orientation2D.Origin) return "Origin";
            else if (o == Orientation2D.Nort) return "Nort";
            else if (o == Orientation2D.East) return "Eest";
            else if (o == Orientation2D.South) return "South";
            else if (o == Orientation2D.West) return "West";
            else if (o == Orientation2D.Norteast) return "Norteast";
            else if (o == Orientation2D.Southeast) return "Southeast";
            else if (o == Orientation2D.Northwest) return "Northwest";
            else if (o == Orientation2D.Southwest) return "Southwest";
            else return o.ToString();
        }

        public static Orientation2D Add(this Orientation2D o, Orientation2D o2)
        {
            return o | o2;
        }

        /// <summary>
        /// Clears o2's bits from o and keeps only the low 16 bits. With raw bits, 0b0110 minus
        /// 0b0010 gives 0b0100.
        /// </summary>
        public static Orientation2D Sub(this Orientation2D o, Orientation2D o2)
        {
            return (Orientation2D)((int)o & (~(int)o2 & 0xFFFF));
        }

        /// <summary>
        /// Complements all 32 bits of the underlying int, not just the low 16 that Sub and IsValid
        /// work within.
        /// </summary>
        public static Orientation2D Reverse(this Orientation2D o)
        {
            return (Orientation2D)(~(int)o);
        }

        public static bool IsStandard(this Orientation2D o)
        {
            return o == Orientation2D.NiL || o == Orientation2D.Origin || o == Orientation2D.Nort || o == Orientation2D.East
                || o == Orientation2D.South || o == Orientation2D.West
                || o == Orientation2D.Norteast || o == Orientation2D.Southeast || o == Orientation2D.Northwest || Orientation2D.Southwest == o;
        }

        /// <summary>
        /// Accepts the values 1 through 0xFFFF, the same range that Sub masks to.
        /// </summary>
        public static bool IsValid(this Orientation2D o)
        {
            return o > 0 && (int)o <= 0xFFFF;
        }

        /// <summary>
        /// With the default precision of 0 the distance test never passes, so identical points fall
        /// into the dX == 0 branch and give Nort. The zero tests are exact, so any nonzero offset
        /// on both axes is a diagonal. Example: (0,0) to (3,-4) gives Southeast, or Origin when
        /// precision exceeds the distance of 5.
        /// </summary>
        public static Orientation2D Orientate8(float fromX, float fromY, float toX, float toY, float precision = 0.0f)
        {
            float dX = toX - fromX;
            float dY = toY - fromY;
            double delta = Math.Sqrt(dX * dX + dY * dY);
            if(delta < precision)
            {
                return Orientation2D.Origin;
            }
            else
            {
                if (dX == 0)
                {
                    if (fromY > toY) return Orientation2D.South;
                    else return Orientation2D.Nort;
                }
                else if (dY == 0)
                {
                    if (fromX > toX) return Orientation2D.West;
                    else return Orientation2D.East;
                }
                else if (fromY > toY && fromX > toX)
                {
                    return Orientation2D.Southwest;
                }
                else if (fromY > toY && fromX < toX)
                {
                    return Orientation2D.Southeast;
                }
                else if (fromY < toY && fromX > toX)
                {
                    return Orientation2D.Northwest;
                }
                else if (fromY < toY && fromX < toX)
                {
                    return Orientation2D.Norteast;
                }
                else
                {
                    // Reached when a comparison fails both ways, as happens with a NaN coordinate.
                    return Orientation2D.Origin;
                }
            }
        }

        /// <summary>
        /// Picks the axis with the larger distance, and a tie goes to north or south. Example:
        /// (0,0) to (3,3) gives Nort.
        /// </summary>
        public static Orientation2D Orientate4(float fromX, float fromY, float toX, float toY, float precision = 0.0f)
        {
            float xDist = Math.Abs(toX - fromX);
            float yDist = Math.Abs(toY - fromY);

            if (xDist < precision && yDist < precision) 
                return Orientation2D.Origin;

            if (xDist > yDist) 
                return WestOrEast(fromX, toX, precision);
            else 
                return NortOrSouth(fromY, toY, precision);
        }

        /// <summary>
        /// Equal values with a precision of 0 give Nort.
        /// </summary>
        public static Orientation2D NortOrSouth(float fromY, float toY, float precision = 0.0f)
        {
            return ((Math.Abs(toY - fromY) < precision)) ? Orientation2D.Origin : ((toY < fromY) ? Orientation2D.South : Orientation2D.Nort);
        }

        public static Orientation2D WestOrEast(float fromX, float toX, float precision = 0.0f)
        {
            return (Math.Abs(toX - fromX) < precision) ? Orientation2D.Origin : ((toX < fromX) ? Orientation2D.West : Orientation2D.East);
        }
    }
}
