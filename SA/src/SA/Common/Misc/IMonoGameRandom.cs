/*
 * Declares a random source with the same three overloads for each of byte, short, int, long,
 * double and float: no bound, an upper bound only, or a min and max pair, giving eighteen draws in
 * all.
 */
namespace SA.Common.Misc
{
    public interface IMonoGameRandom
    {
        byte NextByte();
        byte NextByte(byte max);
        byte NextByte(byte min, byte max);

        short NextShort();
        short NextShort(short max);
        short NextShort(short min, short max);

        int Next();
        int Next(int max);
        int Next(int min, int max);

        long NextLong();
        long NextLong(long max);
        long NextLong(long min, long max);

        double NextDouble();
        double NextDouble(double max);
        double NextDouble(double min, double max);

        float NextFloat();
        float NextFloat(float max);
        float NextFloat(float min, float max);
    }
}
