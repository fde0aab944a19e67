/*
 * Declares a smaller random source: int draws unbounded, with an upper bound or within a range,
 * float draws, and a double draw.
 */
namespace SA.Common.RandomUtilities
{
    public interface IRandomProvider
    {
        int Next();

        int Next(int maxValue);

        int Next(int minValue, int maxValue);

        float NextFloat();

        float NextFloat(float minValue, float maxValue);

        double NextDouble();
    }
}
