/*
 * Shows, for one game entity, a scrollable list of either the entities it unlocks or, in
 * prerequisites mode, the prerequisites the player's planet still lacks. ActivateContents reads
 * the screen parameters and fills the title and help text. It then picks the list source, resizes
 * a pool of item objects to the list length and gives each item one entry. Last, it lays out the
 * table and scroll view again. Items are spawned from a resource prefab that is loaded once, and
 * they are kept in _subsequents in the same order as the data list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Client.Base;
using Core.Resources.Dynamic;
using QUATELOR.Screens;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Utilities;
using UI.Helpers;
using Core.Utilities.GameObject;
using UnityEngine;
using SA.ExtensionMethods;

namespace UI.NSubScreens.NSubsequentsSubScreen
{
    public class NSubsequentsSubScreen : NInfoBaseSubScreen
    {
        public Transform SubsequentsParent;
        public UILabel DescriptionLabel;
        public UIWidget[] DescriptionBasedWidgets = new UIWidget[2];

        private readonly List<NSubsequentItem> _subsequents = new List<NSubsequentItem>();

        /// <summary>
        /// Compared by reference in ActivateContents, so re-activating with the same parameters
        /// object keeps the list as it is.
        /// </summary>
        private NSubsequentsSubScreenParameters _cachedScreenParameters;
        private GameObject _subsequentPrototype;
        private bool _prerequisitesMode;

        public override ScreenType ScreenType
        {
            get
            {
                return ScreenType.Subsequents;
            }
        }

        protected override void ActivateContents(AbstractScreenParameters parameters)
        {
            base.ActivateContents(parameters);
            if (_cachedScreenParameters == parameters)
            {
                return;
            }
            ClearSubsequents();

            _cachedScreenParameters = (NSubsequentsSubScreenParameters)parameters;
            _prerequisitesMode = _cachedScreenParameters.PrerequisitesMode;
            TitleLabel.text = CommonUIHelpers.GetEntityName(_cachedScreenParameters.Entity);
            DescriptionLabel.text = GetHelpDescriptionLocalized();
            DescriptionLabel.ProcessText(false, true);
            // The label is processed first so that widgets anchored to it are placed against its
            // updated size.
            foreach (var widget in DescriptionBasedWidgets)
            {
                widget.UpdateAnchors();
            }

            List<SA.Shared.Logic.Parameters.GameParameters.EntityParams> subsequents;
            // Prerequisites mode lists only what the user's planet reports as missing, kept to
            // EntityParams entries; otherwise the helper supplies the entity's subsequents,
            // including those of earlier levels when that flag is set.
            if (_prerequisitesMode)
            {
                subsequents = GameClient.Instance.PlanetProvider.UserPlanet
                    .GetMissingEntityPrerequisites(_cachedScreenParameters.Entity as SA.Shared.Logic.Parameters.GameParameters.PrerequisitesParams).OfType<SA.Shared.Logic.Parameters.GameParameters.EntityParams>().ToList();
            }
            else
            {
                subsequents = _cachedScreenParameters.ShowSubsequentsFromPreviousLevels
                            ? GameParams.Helper.GetAllSubsequentsForEntity(_cachedScreenParameters.Entity)
                            : GameParams.Helper.GetSubsequentsForEntity(_cachedScreenParameters.Entity);
            }

            var currentAmount = _subsequents.Count;
            var targetAmount = subsequents.Count;

            // Adds or releases one item per step until the pool length equals the entry count;
            // with 0 items and 3 entries, three items are added.
            while (currentAmount != targetAmount)
            {
                if (currentAmount < targetAmount)
                {
                    AddSubsequent();
                    currentAmount++;
                }
                else
                {
                    RemoveSubsequent();
                    currentAmount--;
                }
            }

            for (var i = 0; i < targetAmount; i++)
            {
                _subsequents[i].Setup(subsequents[i]);
            }
            // Layout is refreshed only after every item is set up, so sizes reflect the final
            // content.
            ResetPosition();
        }

        protected override IEnumerator ShowCoroutine()
        {
            yield return StartCoroutine(base.ShowCoroutine());
        }

        private NSubsequentItem AddSubsequent()
        {
            if (_subsequentPrototype == null)
            {
                _subsequentPrototype = MainResources.GetResourceDirectStatic<GameObject>("QUATELORScreens/SubScreens/SubsequentSubScreenItem");
            }
            var go = GameObjectUtilities.Instantiate(_subsequentPrototype);
            var goTransform = go.transform;
            goTransform.SetParent(SubsequentsParent);
            // SetParent keeps the world transform by default, so local scale is reset to one.
            goTransform.localScale = Vector3.one;
            // Drags on an item are passed to this screen's scroll view, so the list still scrolls.
            goTransform.GetComponentInChildren<UIDragScrollView>().scrollView = ScrollView;
            var item = go.GetComponent<NSubsequentItem>();
            _subsequents.Add(item);
            return item;
        }

        private string GetHelpDescriptionLocalized()
        {
            return _prerequisitesMode ? QUATELOR.Localization.NLocaleSystem.GetString("N_Building_HelpPrerequisitesDescription")
                                      : QUATELOR.Localization.NLocaleSystem.GetString("N_Building_HelpDescription");
        }

        private void RemoveSubsequent()
        {
            // Which item goes does not matter, because ActivateContents sets up every remaining
            // item afterwards.
            _subsequents[0].Release();
            _subsequents.RemoveAt(0);
        }

        private void ClearSubsequents()
        {
            while (_subsequents.Count > 0)
            {
                _subsequents[0].Release();
                _subsequents.RemoveAt(0);
            }
        }

        private void ResetPosition()
        {
            NGUIExtensionMethods.RefreshThisAndParentContainers(SubsequentsParent.GetComponent<UITable>());
            ScrollView.OnContentRefreshed();
        }
    }
}
