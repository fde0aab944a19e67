using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Corporations;
using UI.NScreens.NCorporationFlagSelectionScreen;
using UnityEngine;

namespace UI.NWidgets
{
    /// <summary>
    /// A corporation's flag beside a player, planet or station. An entity whose owner is in a corporation shows the
    /// corporation's flag; anyone else (players without a corporation, pirates, empty planets) shows the
    /// no-corporation look.
    /// </summary>
    public class NCorpFlagWidget : MonoBehaviour
    {
        [SerializeField] private NCorporationFlagWidgetScript _flag;
        [SerializeField] private GameObject _corporationContent;
        [SerializeField] private GameObject _noCorporationContent;

        public void Setup(CorporationFlag flag)
        {
            SetContent(true);
            if (_flag != null)
            {
                _flag.Init(flag);
            }
        }

        public void Setup(GalaxyEntity entity)
        {
            var planet = entity as GalaxyPlanet;
            if (planet != null && !planet.IsEmpty && planet.IsInCorporation)
            {
                Setup(planet.CorporationFlag);
            }
            else
            {
                SetupNonCorpPlayer();
            }
        }

        public void SetupNonCorpPlayer()
        {
            SetContent(false);
            if (_flag != null)
            {
                _flag.Reset();
            }
        }

        private void SetContent(bool inCorporation)
        {
            if (_corporationContent != null)
            {
                _corporationContent.SetActive(inCorporation);
            }

            if (_noCorporationContent != null)
            {
                _noCorporationContent.SetActive(!inCorporation);
            }
        }
    }
}
