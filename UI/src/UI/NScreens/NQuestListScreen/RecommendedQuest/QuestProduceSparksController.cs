/*
 * Moves a mesh vertex effect to one of a list of spark anchor transforms, either by index or
 * through three parameterless methods fixed to the first, second and third anchors.
 */
using UnityEngine;

namespace UI.NScreens.NQuestListScreen.RecommendedQuest
{
    public class QuestProduceSparksController : MonoBehaviour
    {
        #region inspector variables

        [SerializeField] private MeshVerticeFxController _meshVerticeFxController;
        [SerializeField] private Transform[] _sparkTransforms;

        #endregion inspector variables
        
        #region private interface

        public void Reposition(int index)
        {
            // An index outside _sparkTransforms throws IndexOutOfRangeException.
            _meshVerticeFxController.Reposition(_sparkTransforms[index]);
        }
        
        public void RepositionFirst()
        {
            this.Reposition(0);
        }

        public void RepositionSecond()
        {
            this.Reposition(1);
        }
        
        public void RepositionThird()
        {
            this.Reposition(2);
        }

        #endregion private interface
    }
}
