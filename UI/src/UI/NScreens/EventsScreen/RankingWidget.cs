/*
 * Fills a ranking display from a RankingEntity. It shows a one-based rank, or a dash when
 * unranked, plus optional points and an arrow with a colour and count for the rank offset, then
 * repositions an optional table.
 */
namespace UI.NScreens.EventsScreen
{
    using QUATELOR.Common;
    using QUATELOR.Common.Helpers;
    using QUATELOR.Widgets.Tables;
    using SA.Shared.Logic.Transferable;
    using UnityEngine;

    public class RankingWidget : MonoBehaviour
    {
        [SerializeField]
        private UILabel _currentRankLabel;

        [SerializeField]
        private UILabel _pointsLabel;

        [SerializeField]
        private GameObject _rankOffsetGameObject;

        [SerializeField]
        private UISprite _rankOffsetSprite;

        [SerializeField]
        private UILabel _rankOffsetLabel;

        [SerializeField]
        private NTable _table;

        private Color _colorPositive = new Color(0, 0.835f, 0.353f);
        private Color _colorNegative = new Color(1.0f, 0f, 0.212f);

        public void Setup(RankingEntity ranking)
        {
            // RankPosition is zero-based and negative means unranked; e.g. RankPosition 0 is shown
            // as "1".
            var isRanked = ranking.RankPosition >= 0;
            _currentRankLabel.text = isRanked
                ? ValueFormatHelper.ApplyFormatInt(ranking.RankPosition + 1, NFormatHelperEnums.ValueFormatLong.Default)
                : "-";

            // _pointsLabel and _table are optional and null-checked; the other serialized fields
            // are used without checks.
            if (_pointsLabel != null)
                _pointsLabel.text = ValueFormatHelper.ApplyFormatLong(ranking.Points, NFormatHelperEnums.ValueFormatLong.Default);

            // The offset appears only for a ranked entry whose offset is non-zero; otherwise its
            // object is hidden.
            var showOffset = isRanked && ranking.Offset != 0;
            _rankOffsetGameObject.SetActive(showOffset);

            if (showOffset)
            {
                var isPositive = ranking.Offset > 0;
                var targetColor = isPositive ? _colorPositive : _colorNegative;
                // A positive offset keeps the sprite at 0° and a negative one turns it 180°. The
                // label shows the magnitude, e.g. Offset -3 shows "3" in the negative colour with
                // the sprite flipped.
                _rankOffsetSprite.cachedTransform.localRotation = Quaternion.Euler(0, 0, isPositive ? 0 : 180);
                _rankOffsetSprite.color = targetColor;
                _rankOffsetLabel.text = ValueFormatHelper.ApplyFormatInt(Mathf.Abs(ranking.Offset), NFormatHelperEnums.ValueFormatLong.Default);
                _rankOffsetLabel.color = targetColor;
            }

            // Repositioning after toggling the offset object lets the table lay out using the
            // current set of active children.
            if (_table != null) _table.Reposition();
        }
    }
}
