/*
 * Links the produced unit's mesh to its vertex effect when the composite render texture activates.
 * After base.Activate, it finds the unit's MeshFilter (inactive ones included) and the
 * MeshVerticeFxController by fixed child positions in Content, then passes the filter to the
 * controller's Setup.
 */
using Client.Helpers;
using QUATELOR.Common;
using QUATELOR.Common.Helpers;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Modules.UserLogic.Quests.Quests;
using UnityEngine;

namespace UI.NScreens.NQuestListScreen.RecommendedQuest
{
    public class QuestProduceRenderTexture : NCompositeRenderTexture
    {
        #region private variables

        private int _particleIndex;
        private MeshFilter _unitMeshFilter;
        private MeshVerticeFxController _verticeFxController;
        
        #endregion private variables
        
        #region lifecycle
        
        public override void Activate()
        {
            base.Activate();

            var contentTransform = Content.transform;
            // GetChild throws if Content lacks these child positions.
            _unitMeshFilter = contentTransform.GetChild(0).GetChild(0).GetChild(0).GetComponentInChildren<MeshFilter>(true);
            _verticeFxController = contentTransform.GetChild(1).GetChild(0).GetComponent<MeshVerticeFxController>();
            _verticeFxController.Setup(_unitMeshFilter);
        }
        
        #endregion lifecycle
    }
}
