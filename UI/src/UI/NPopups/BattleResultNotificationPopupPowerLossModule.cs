/*
 * Shows the battle power lost and an icon for the rank reached after the battle. Setup configures
 * a 0.5 s OutExpo animation, stores the loss and picks the rank sprite. StartTextAnimation, called
 * later, animates the loss label with comma-separated formatting, so Setup must run first.
 */
using QUATELOR.Widgets;
using QUATELOR.Widgets.Labels;
using UI.Helpers;
using UnityEngine;

namespace UI.NPopups
{
    public class BattleResultNotificationPopupPowerLossModule : MonoBehaviour
    {
        [SerializeField] private NLabel _amountLostLabel;
        [SerializeField] private UISprite _rankSprite;

        private NAnimatedData _animatedData = new NAnimatedData();

        private const float AnimationTime = .5f;
        private long _powerDifference;

        public void Setup(long powerDifference, SA.Shared.Client.UserScoreRangs battleRank)
        {
            _animatedData.Setup(AnimationTime, DG.Tweening.Ease.OutExpo);

            _powerDifference = powerDifference;

            _rankSprite.spriteName = CommonUIHelpers.GetIconPowerLost(battleRank);
        }

        public void StartTextAnimation()
        {
            _animatedData.Animate(_amountLostLabel, _powerDifference, 0, CommonUIHelpers.DivideWithCommas);
        }
    }
}
