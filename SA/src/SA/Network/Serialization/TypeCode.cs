using System;

namespace SA.Network.Serialization
{
    /// <summary>
    /// The one-byte number of a message type inside its protocol; codes start at 1.
    /// </summary>
    internal struct TypeCode : IEquatable<TypeCode>
    {
        public const int Size = 1;
        /// <summary>
        /// The highest zero-based type index; its code, index + 1, is still a byte.
        /// </summary>
        public const int MaxValue = byte.MaxValue - 1;

        public readonly byte Index;

        public TypeCode(byte index)
        {
            Index = index;
        }

        public bool Equals(TypeCode other) => Index == other.Index;
        public override bool Equals(object obj) => obj is TypeCode other && Equals(other);
        public override int GetHashCode() => Index;
        public override string ToString() => Index.ToString();
    }
}
