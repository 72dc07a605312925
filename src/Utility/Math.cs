/*
 * Clamps value to [min, max]: (12, 0, 10) gives 10.
 */
namespace Utility
{
    public static class Math
    {
        public static int MinMaxControl(int value, int min, int max)
        {
            return value < min ? min : value > max ? max : value;
        }
    }
}
