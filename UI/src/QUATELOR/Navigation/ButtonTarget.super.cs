/*
 * Navigation target for a UI button. Two targets are equal when both the button and SpecialInfo
 * match.
 */
using System;
using UnityEngine;

namespace QUATELOR.Navigation
{
    public class ButtonTarget : ElementTarget, IEquatable<ButtonTarget>
    {
        /// <summary>
        /// A public mutable field that feeds GetHashCode, so reassigning it while the target sits
        /// in a hashed collection changes its hash.
        /// </summary>
        public UIButton Button;

        public ButtonTarget(UIButton button, string specialInfo = null) : base(specialInfo)
        {
            Button = button;
        }

        #region Equality members

        public bool Equals(ButtonTarget other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return Equals(Button, other.Button) && string.Equals(SpecialInfo, other.SpecialInfo);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((ButtonTarget)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines the button and SpecialInfo hashes with a 397 multiplier. It wraps on
                // overflow inside unchecked and stays in step with Equals.
                return ((Button != null ? Button.GetHashCode() : 0) * 397) ^
                       (SpecialInfo != null ? SpecialInfo.GetHashCode() : 0);
            }
        }

        #endregion
    }
}
