namespace SA.Common.Misc
{
    /// <summary>
    /// A MonoGameRandom whose sequence can be restarted from a new seed without allocating,
    /// so a value can be derived again from the same seed.
    /// </summary>
    public class ResettableMonoGameRandom : MonoGameRandom
    {
        public ResettableMonoGameRandom() : base(0)
        {
        }

        public void ResetSeedTo(int seed)
        {
            SetSeed(seed);
        }
    }
}
