/*
 * A serializable 2D float point that rounds to a PlanetId grid cell, reports its offset from that
 * cell and measures straight-line distance to another point.
 */
using System;
using MessagePack;

namespace SA.Shared.Logic.Transferable.MapLogic
{
	[Serializable]
	[MessagePackObject]
	public struct SharedVec2
	{
		[Key(0)]
		public float X;
		
		[Key(1)]
		public float Y;
		
		public SharedVec2(float x, float y)
		{
			X = x;
			Y = y;
		}

		public Modules.World.GalaxyLogic.PlanetId ToId()
		{
			// Math.Round rounds halves to even, so 2.5 maps to 2 and 3.5 maps to 4.
			return new Modules.World.GalaxyLogic.PlanetId { X = (short)Math.Round(X), Y = (short)Math.Round(Y) };
		}

		public SharedVec2 GetFraction()
		{
			// This is the offset from the nearest whole point: X=2.7 rounds to 3, giving -0.3.
			return new SharedVec2(X - (int)Math.Round(X), Y - (int)Math.Round(Y));
		}

		public override int GetHashCode()
		{
			unchecked
			{
				var hash = 13;
				hash = (hash * 7) + X.GetHashCode();
				hash = (hash * 7) + Y.GetHashCode();
				return hash;
			}
		}

		public override bool Equals(object obj)
		{
			return obj != null && obj is SharedVec2 && Equals((SharedVec2)obj);
		}

		private bool Equals(SharedVec2 other)
		{
			return X == other.X && Y == other.Y;
		}

		public float GetDistanceTo(SharedVec2 position)
		{
			var dX = X - position.X;
			var dY = Y - position.Y;
			return (float)Math.Sqrt(dX * dX + dY * dY);
		}
	}
}
