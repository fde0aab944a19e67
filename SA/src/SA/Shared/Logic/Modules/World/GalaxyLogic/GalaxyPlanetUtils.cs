using SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.Modules.World.GalaxyLogic
{
	/// <summary>
	/// Power range checks between a user and a galaxy entity.
	/// </summary>
	public static class GalaxyPlanetUtils
	{
		/// <summary>
		/// Uses the attack power limiter of the game params for both bounds; with
		/// LimitAttacksByPower off every power is in range.
		/// </summary>
		public static GalaxyEntity.Result IsScoreEqual(long userScore, long entityScore)
		{
			var gameParams = GameParams.Instance;
			if (!gameParams.LimitAttacksByPower)
			{
				return GalaxyEntity.Result.Ok;
			}

			return IsScoreEqual(userScore, entityScore, gameParams.AttackPowerLimiter);
		}

		public static GalaxyEntity.Result IsScoreEqual(long userScore, long entityScore, float limiter)
		{
			return IsScoreEqual(userScore, entityScore, limiter, limiter);
		}

		/// <summary>
		/// The entity is in range when its power lies between userScore / lowerLimiter and
		/// userScore * upperLimiter. For example, with 1000 and limiters of 2, powers 500 to 2000
		/// are in range, 400 is too weak and 2100 too strong. A limiter of 0 or less sets no bound.
		/// </summary>
		public static GalaxyEntity.Result IsScoreEqual(long userScore, long entityScore, float lowerLimiter, float upperLimiter)
		{
			if (lowerLimiter > 0 && entityScore < userScore / (double) lowerLimiter)
			{
				return GalaxyEntity.Result.WeakUser;
			}

			if (upperLimiter > 0 && entityScore > userScore * (double) upperLimiter)
			{
				return GalaxyEntity.Result.StrongUser;
			}

			return GalaxyEntity.Result.Ok;
		}
	}
}
