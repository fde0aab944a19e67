/*
 * Carries the width that the members screen gives every tier expander it creates.
 */
using UI.NScreens.NLocalMapScreen;

namespace UI.NScreens.NCorporationMembersScreen
{
    public class CorporationMembersScreenParams : BaseScreenParameters
    {
        public int Width;

        public CorporationMembersScreenParams(int width)
        {
            Width = width;
        }
    }
}
