/*
 * Applies the operator code op to a and b: add, subtract, multiply, or a division that yields 0
 * for a zero divisor; any other code returns b unchanged.
 */
namespace Beast.Battle
{
    public static class Calc
    {
        public static float Eval(float a, float b, int op)
        {
            switch (op)
            {
                case CalcUtility.ADD: return a + b;
                case CalcUtility.SUB: return a - b;
                case CalcUtility.MUL: return a * b;
                case 123:
                    return b == 0 ? 0 : (a / b);
                default:
                    return b;
            }
        }
    }
}
