/*
 * Shows four avatar choices and applies the selected one through SocialNetworksHelper.SetAvatar.
 * Setup runs on the first Update after every OnEnable, so each time the widget is shown the
 * buttons re-read network login state and the current avatar. AddIfNotPresent keeps repeated Setup
 * calls from adding the Apply handler twice.
 */
using Client.Helpers;
using Core.Utilities;
using Core.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Common.Versioning;
using Core;
using UnityEngine;
using Core.Statistics;

namespace UI.NScreens
{
    public class AvatarSelectionWidget : MonoBehaviour
	{
		[SerializeField] private AvatarSelectionButton _defaultButton;
        [SerializeField] private AvatarSelectionButton _facebookButton;
        [SerializeField] private AvatarSelectionButton _gameCenterButton;
        [SerializeField] private AvatarSelectionButton _googlePlayButton;
        [SerializeField] private UIButton _applyButton;
        [SerializeField] private UITable _buttonsTable;

        private bool _inited;

        public event Action ChangesApplied = () => { };

		private void Setup()
		{
			_applyButton.onClick.AddIfNotPresent(OnApplyButtonClick);

            _defaultButton.Setup(AuthenticationType.PP);
            _facebookButton.Setup(AuthenticationType.FB);
            _gameCenterButton.Setup(AuthenticationType.GC);
            _googlePlayButton.Setup(AuthenticationType.GP);

            _buttonsTable.Reposition();
		}

        private void OnApplyButtonClick()
        {
            List<AvatarSelectionButton> buttons = new List<AvatarSelectionButton>
			{
				_defaultButton, _facebookButton, _gameCenterButton, _googlePlayButton
			};

            // Buttons are checked in the fixed order PP, FB, GC, GP, and the first selected one
            // wins.
            AvatarSelectionButton selectedButton = buttons.FirstOrDefault(b => b.Selected);
            if (selectedButton != null)
            {
                SocialNetworksHelper.SetAvatar(selectedButton.AvatarType);
            }

            // The statistics flag is true only when a non-PP avatar was selected. No selection
            // reports false, and no avatar is set.
            StatisticsHelper.SendUserPicSet(selectedButton != null && selectedButton.AvatarType != AuthenticationType.PP);
            
            ChangesApplied();
        }

        private void OnEnable()
        {
            _inited = false;
        }

        private void Update()
        {
            if (!_inited)
            {
                _inited = true;
                Setup();
            }
        }
    }
}
