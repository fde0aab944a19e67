/*
 * Shows the current promo offer as a banner with a countdown and opens the promo screen on click.
 * Each time the widget is enabled it selects the actual offer and instantiates its banner. Update
 * then recomputes the remaining time about once per second. Once the offer is more than 2 s past
 * its end, it selects the next offer. Both the button and the banner trigger send the same
 * statistics and open the promo actions screen.
 */
using System;
using Core.Statistics;
using Core.Utilities.Extensions;
using QUATELOR.Widgets;
using SA.ExtensionMethods;
using UI.Helpers;
using UI.NScreens.NPromoScreen;
using UnityEngine;

namespace UI.NScreens
{
    public class SpecialOfferWidget : MonoBehaviour
    {
        [SerializeField] private UILabel _timeLeftLabel;
        [SerializeField] private UIButton _showOfferButton;
        [SerializeField] private UIEventTrigger _bannerEventTrigger;
        [SerializeField] private GameObject _bannerContainer;

        /// <summary>
        /// Starts at 1 so the countdown is drawn on the first eligible frame. It is not reset when
        /// the widget is enabled again.
        /// </summary>
        private float _time = 1f;
        private NPromoOffersScreenOfferModel _model;
        private string _bannerPath = string.Empty;
        /// <summary>
        /// Pauses the countdown while an offer is being replaced. SetupOffer clears it at its
        /// start.
        /// </summary>
        private bool _isOfferChanging;

        private void SetupOffer()
        {
            _isOfferChanging = false;
            NPromoOffersScreenModel helper = new NPromoOffersScreenModel();
            helper.Init();
            _model = helper.GetActualOffer();
            if (_model == null)
            {
                return;
            }

            // The label stays empty until the first countdown tick fills it in.
            _timeLeftLabel.text = string.Empty;
            Core.Utilities.GameObject.GameObjectUtilities.InstantiatePrefab(
                @"DynamicContent/Promo/Banners/",
                _model.UserPromo.BannerPath,
                "BannerDefault",
                ref _bannerPath,
                _bannerContainer
            );
        }

        private void OnShowOfferClick()
        {
            if (_model != null && _model.UserPromo != null)
            {
                StatisticsHelper.SendBannerPressed(_model.UserPromo.PromoItemId);
                StatisticsHelper.SendOfferWidgetClick(_model.UserPromo);
                ShowUIScreen.ShowPromoActionsScreen(_model.UserPromo.PromoItemId);
            }
        }

        private void Start()
        {
            _showOfferButton.onClick.AddIfNotPresent(new EventDelegate.Callback(OnShowOfferClick));
            _bannerEventTrigger.onClick.AddIfNotPresent(new EventDelegate.Callback(OnShowOfferClick));
        }

        private void OnEnable()
        {
            SetupOffer();
        }

        private void Update()
        {
            if (_model == null)
            {
                return;
            }

            if (_isOfferChanging)
            {
                return;
            }
            
            _time += Time.deltaTime;
            if(_time < 1f)
            {
                return;
            }
            // Subtracting instead of zeroing keeps the leftover time, so ticks stay close to
            // one-second steps.
            _time -= 1f;
            const float compareTime = -2f;
            // LastShownDate is read as DateTime ticks. The remaining time is the show time plus
            // the duration, minus the current UTC time. With a duration of 3600 s and a show 3000
            // s ago, the result is 600.
            var time = new DateTime(_model.UserPromo.LastShownDate).AddSeconds(_model.UserPromo.PromoDurationS).Subtract(DateTime.UtcNow).TotalSeconds;
            // The offer is replaced only after it has been expired for more than two seconds.
            if (time < compareTime)
            {
                _isOfferChanging = true;
                time = 0;
                SetupOffer();
            }

            // Negative remaining time is shown as 0. The uint cast drops fractional seconds.
            _timeLeftLabel.SetValue((long)(time > 0 ? (uint)time : 0), NAnimatedData.TimeProcessFormatLong);
        }
    }
}
