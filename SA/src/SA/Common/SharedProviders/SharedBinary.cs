using System.IO;

namespace SA.Common.SharedProviders
{
    /// <summary>
    /// The binary converter shared code uses, set by the host with SetConverter.
    /// </summary>
    public static class SharedBinary
    {
        public interface IBinary
        {
            void Serialize(BinaryWriter writer, object value);
            object Deserialize(BinaryReader reader);
        }

        private static IBinary _converter;

        public static void SetConverter(IBinary converter)
        {
            _converter = converter;
        }
    }
}
