/*
 * Base for navigation targets. It carries an optional SpecialInfo string, and at this level
 * equality and hashing use only that string.
 */
using System;

namespace QUATELOR.Navigation
{
    public abstract class ElementTarget : IEquatable<ElementTarget>
    {
        public readonly string SpecialInfo;

        protected ElementTarget(string specialInfo = null)
        {
            SpecialInfo = specialInfo;
        }

        public bool Equals(ElementTarget other)
        {
            return string.Equals(SpecialInfo, other.SpecialInfo);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact-type check means targets of different subclasses are never equal, even
            // with matching SpecialInfo.
            if (obj.GetType() != GetType()) return false;
            return Equals((ElementTarget)obj);
        }

        public override int GetHashCode()
        {
            return SpecialInfo != null ? SpecialInfo.GetHashCode() : 0;
        }
    }
}
