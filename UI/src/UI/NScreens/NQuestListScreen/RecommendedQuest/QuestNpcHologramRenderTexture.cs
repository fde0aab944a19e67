/*
 * Cycles the visible NPC station in a hologram render texture. Activate collects the station
 * objects under a fixed child path of Content, ChangeStation hides the current one and shows the
 * next with wrap-around, and Deactivate resets the index and drops the list.
 */
using System.Linq;
using QUATELOR.Common;
using QUATELOR.Common.Helpers;
using UnityEngine;

namespace UI.NScreens.NQuestListScreen.RecommendedQuest
{
    public class QuestNpcHologramRenderTexture : NRenderTexture
    {
        #region private variables

        private int _activeNpcIndex;
        private readonly System.Collections.Generic.List<GameObject> NpcStations = new System.Collections.Generic.List<GameObject>();

        #endregion private variables
        
        #region lifecycle

        public override void Activate()
        {
            base.Activate();

            var npcStationsContent = this.Content.transform.GetChild(0).GetChild(1);
            foreach (Transform station in npcStationsContent)
            {
                NpcStations.Add(station.gameObject);
            }
        }
        
        public override void Deactivate()
        {
            _activeNpcIndex = 0;
            NpcStations.Clear();
            base.Deactivate();
        }

        #endregion lifecycle

        public void ChangeStation()
        {
            // Does nothing before Activate fills the list, or once any station has been destroyed,
            // since Unity's null check is true for destroyed objects.
            if (NpcStations.Count == 0 || NpcStations.Any(npc => npc == null))
            {
                return;
            }
            NpcStations[_activeNpcIndex].SetActive(false);  

            _activeNpcIndex++;
            // Wraps to the first station: with three stations, index 2 advances to 3 and is reset
            // to 0.
            if (_activeNpcIndex >= NpcStations.Count)
            {
                _activeNpcIndex = 0;
            }
            NpcStations[_activeNpcIndex].SetActive(true);   
        }
    }
}
