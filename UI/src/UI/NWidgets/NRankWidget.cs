/*
 * Writes a rank number to a label and switches the rank view state to the colour band that
 * contains a score. Setup looks up the band in the client's score range list. For Blue, Silver or
 * Gold, it switches the VSM_RankWidget manager into the state of the same name.
 */
using System.Linq;
using SA.Shared.Client;
using Nordanor.VSM;
using UnityEngine;

namespace UI.NWidgets
{
    public class NRankWidget : MonoBehaviour
    {
        [SerializeField] private UILabel _rankLabel;
        [SerializeField] private ViewStateController _rankViewStateController;

        public void SetRank(int rank)
        {
            if (_rankLabel != null)
            {
                _rankLabel.text = rank.ToString();
            }
        }

        public void Setup(int rank, long score)
        {
            SetRank(rank);
            
            // Bounds are exclusive: for a band of 100 to 200, a score of 150 matches but 100 or
            // 200 do not. The first matching band wins.
            var scoreBand = ClientGameParams.Instance.UserScoreRangsList.FirstOrDefault(band =>band.MinValue < score && band.MaxValue > score);
            if (scoreBand == null)
            {
                return;
            }
            UserScoreRangs userScoreRang = scoreBand.Rangs;
            
            switch (userScoreRang)
            {
                case UserScoreRangs.Blue:
                    _rankViewStateController.SwitchIntoState(VSM_WidgetRank.Managers.VSM_RankWidget.ToString(), VSM_WidgetRank.VSM_RankWidget.Blue.ToString());
                    break;
                case UserScoreRangs.Silver:
                    _rankViewStateController.SwitchIntoState(VSM_WidgetRank.Managers.VSM_RankWidget.ToString(), VSM_WidgetRank.VSM_RankWidget.Silver.ToString());
                    break;
                case UserScoreRangs.Gold:
                    _rankViewStateController.SwitchIntoState(VSM_WidgetRank.Managers.VSM_RankWidget.ToString(), VSM_WidgetRank.VSM_RankWidget.Gold.ToString());
                    break;
            }
        }
    }
}
