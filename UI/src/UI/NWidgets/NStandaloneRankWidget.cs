/*
 * Shows a score, an optional rank and a rank icon coloured by the score band the score falls in.
 * Setup writes both labels and finds the first band whose exclusive bounds contain the score. It
 * picks a framed icon when a rank is given, or a sized plain icon otherwise, and colours both
 * labels with the band's text colour. Init runs once and caches any AnimatedColor components on
 * the labels. SetLabelColor prefers those components over setting the label colour directly.
 */
using System.Linq;
using QUATELOR.Common.Helpers;
using SA.Shared.Client;
using UnityEngine;
using UI.Helpers;
using QUATELOR.Common.Helpers.NConstants;

namespace UI.NWidgets
{
    public class NStandaloneRankWidget : MonoBehaviour
    {
        [SerializeField] private UILabel _rankLabel;
        [SerializeField] private UILabel _bpLabel;
        [SerializeField] private UISprite _rankSprite;
        [SerializeField] private CommonUIHelpers.SizeChart _rankSpriteSize = CommonUIHelpers.SizeChart.S;

        private UserScoreRangs _userScoreRang;
        private AnimatedColor _rankLabelAnimatedColor;
        private AnimatedColor _bpLabelAnimatedColor;

        private bool _isInited;

        private void Init()
        {
            if(_isInited)
            {
                return;
            }
            
            if (_rankLabel != null)
            {
                _rankLabelAnimatedColor = _rankLabel.GetComponent<AnimatedColor>();
            }
            
            if (_bpLabel != null)
            {
                _bpLabelAnimatedColor = _bpLabel.GetComponent<AnimatedColor>();
            }
            
            _isInited = true;
        }

        public void Setup(long score, int rank = 0)
        {
            Init();

            // A rank of 0, the default, means no rank.
            bool hasRank = rank != 0;

            if (_rankLabel != null)
            {
                // A nonzero rank is written out and rank 0 leaves the label empty.
                _rankLabel.text = hasRank ? rank.ToString() : string.Empty;
            }
            if (_bpLabel != null)
            {
                _bpLabel.text = CommonUIHelpers.DivideWithCommas(score);
            }
            
            // A score lying exactly on a band bound falls inside no band.
            _userScoreRang = ClientGameParams.Instance.UserScoreRangsList.FirstOrDefault(
                band =>
                band.MinValue < score && band.MaxValue > score).Rangs;

            _rankSprite.spriteName = hasRank ? CommonUIHelpers.GetIconPowerFrame(_userScoreRang) : CommonUIHelpers.GetIconPower(_userScoreRang, _rankSpriteSize);

            // Each band needs a ColourCode member named TextRank followed by the band's name, such
            // as TextRankGold; Enum.Parse throws when that member is missing.
            ColourCode colorCode = (ColourCode) System.Enum.Parse(typeof(ColourCode), "TextRank" + _userScoreRang);
            Color textColor = NColoursHelper.Colour(colorCode);

            SetLabelColor(_rankLabel, _rankLabelAnimatedColor, textColor);
            SetLabelColor(_bpLabel, _bpLabelAnimatedColor, textColor);
        }

        private void SetLabelColor(UILabel label, AnimatedColor animatedColor, Color color)
        {
            if (animatedColor != null)
            {
                animatedColor.Color = color;
            }
            else if (label != null)
            {
                label.color = color;
            }
        }
    }
}
