/*
 * A route key that combines a screen type with optional extra text, with value equality and
 * hashing over both parts.
 */
using System;
using QUATELOR.Navigation;

namespace QUATELOR.Screens
{
	public class ScreenWithExtraInfo: IEquatable<ScreenWithExtraInfo>
	{
		public readonly ScreenType Type;
		public readonly string ExtraInfo;

		public ScreenWithExtraInfo(ScreenType type)
		{
			Type = type; 
		}
		public ScreenWithExtraInfo(ScreenType type, string extraInfo)
		{
			// An empty string is stored as null, so it compares equal to the one-argument form,
			// which leaves ExtraInfo null.
			Type = type; ExtraInfo = extraInfo != string.Empty ? extraInfo : null; 
		}
		public bool Equals(ScreenWithExtraInfo other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			return Type == other.Type && string.Equals(ExtraInfo, other.ExtraInfo);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != this.GetType()) return false;
			return Equals((ScreenWithExtraInfo)obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Multiplies the type by 397 and XORs in the text hash; a null text contributes 0.
				return ((int)Type * 397) ^ (ExtraInfo != null ? ExtraInfo.GetHashCode() : 0);
			}
		}
	}
}
