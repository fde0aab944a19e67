using System;

namespace QUATELOR.Widgets.Deprecated.NContentModes
{
    /// <summary>
    /// Name of a content mode; two ids with the same name are equal.
    /// </summary>
    public sealed class NStateId : IEquatable<NStateId>
    {
        public string Id { get; private set; }

        public NStateId(string id)
        {
            Id = id;
        }

        public bool Equals(NStateId other)
        {
            return !ReferenceEquals(other, null) && string.Equals(Id, other.Id);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as NStateId);
        }

        public override int GetHashCode()
        {
            return Id != null ? Id.GetHashCode() : 0;
        }

        public override string ToString()
        {
            return Id;
        }
    }
}
