/*
 * Three small enums for tween choices: Direction and DisableCondition use -1, 0 and 1, while
 * EnableCondition counts 0 to 2.
 */
namespace AnimationOrTween
{
	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1
	}

	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1
	}

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2
	}
}
