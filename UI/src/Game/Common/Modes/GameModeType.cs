/*
 * Base is 0 and GlobalMap is 1, so LocalBase follows implicitly as 2.
 */
namespace Game.Common.Modes
{
    public enum GameModeType
    {
        Base        = 0,
        GlobalMap   = 1,
        LocalBase,
    }
}
