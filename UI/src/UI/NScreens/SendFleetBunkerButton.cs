/*
 * Shows how many ships sit in the current planet's bunker fleet and opens the bunker screen when
 * tapped. The count excludes LowTech category units. It is recomputed on every OnEnable. If the
 * planet has no bunker building, the label keeps whatever text it already had.
 */
using System.Linq;
using Core.Utilities.Extensions;
using UnityEngine;

namespace UI.NScreens
{
    public class SendFleetBunkerButton : MonoBehaviour
    {
        [SerializeField] private UILabel _bunkerCountLabel;
        [SerializeField] private UIButton _bunkerButton;

        private void ShowBunkerScreen()
        {
            Helpers.ShowUIScreen.ShowHBunkerScreen();
        }

        private void UpdateBunkerCount()
        {
            var planet = GameClient.Instance.User.Planets.Planet;
            if (planet.BunkerBuilding == null) return;

            var fleet = planet.BunkerBuilding.Fleet;
            // Sums unit counts across all non-LowTech types. Example: 3 LowTech ships plus 5
            // others shows 5.
            var count = fleet.Units.Where(u => u.Params.Category != SA.Shared.Logic.Parameters.GameParameters.UnitParams.CategoryType.LowTech).Sum(u => u.Count);
            _bunkerCountLabel.text = count.ToString();
        }
        
        #region Unity Messages

        private void OnEnable()
        {
            UpdateBunkerCount();
        }

        private void Start()
        {
            // Registered once in Start; AddIfNotPresent prevents a second handler being added.
            _bunkerButton.onClick.AddIfNotPresent(ShowBunkerScreen);
        }

        #endregion
    }
}
