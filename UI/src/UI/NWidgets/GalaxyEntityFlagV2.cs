using QUATELOR.Common.Helpers.NConstants;
using SA.Shared.Logic.Storable.Corporations;
using UI.NScreens;

namespace UI.NWidgets
{
    /// <summary>
    /// <see cref="GalaxyEntityFlag"/> that can draw the flag of a player without a corporation as a blue empty flag
    /// (its background in the blue of the UI) instead of leaving the background out.
    /// </summary>
    public class GalaxyEntityFlagV2 : GalaxyEntityFlag
    {
        private static readonly UnityEngine.Color EmptyFlagBlue = NColoursHelper.Colour(ColourCode.UIBlue);

        public void Setup(GalaxyEntityViewInfo entityInfo, bool blueEmptyFlag)
        {
            Setup(entityInfo, blueEmptyFlag ? BlueEmptyUser : null);
        }

        public void SetupUser(bool inCorporation, CorporationFlag flag, bool blueEmptyFlag)
        {
            SetupUser(inCorporation, flag, blueEmptyFlag ? BlueEmptyUser : null);
        }

        private static void BlueEmptyUser(bool inCorporation, CorporationFlag flag, GalaxyEntityFlagParams flagParams)
        {
            GalaxyEntityFlagFormat.DefaultUser(inCorporation, flag, flagParams);
            if (!inCorporation && flagParams.FlagBackground != null)
            {
                flagParams.FlagBackground.gameObject.SetActive(true);
                flagParams.FlagBackground.color = EmptyFlagBlue;
            }
        }
    }
}
