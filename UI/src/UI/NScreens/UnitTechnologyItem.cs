/*
 * Shows one technology's name, with its level when the user owns it or a lock sprite when not, and
 * opens the technologies screen on click. Setup must run before a click, because OnClick relies on
 * the id and owned parameters stored there.
 */
using System.Linq;
using UI.Helpers;
using UnityEngine;

namespace UI.NScreens
{
    public class UnitTechnologyItem : MonoBehaviour
    {
        [SerializeField]
        private UILabel _techNameLabel;
        [SerializeField]
        private UILabel _techLevelLabel;
        [SerializeField]
        private GameObject _lockSprite;
        
        #region Logic

        private SA.Shared.Logic.Parameters.GameParameters.TechnologyParams _techParams;
        private string _techId;

        #endregion
        
        public void Setup(string techId)
        {
            _techId = techId;
            // A null result marks the technology as not owned, which switches the level label off
            // and the lock sprite on.
            _techParams = GameClient.Instance.User.Technologies.FindTechnology(techId);
            var found = _techParams != null;
            // The name comes from the id, so it is shown whether the technology is owned or not.
            _techNameLabel.text = UI.Helpers.CommonUIHelpers.GetTechName(techId);
            _techLevelLabel.gameObject.SetActive(found);
            _lockSprite.SetActive(!found);
            
            if (found)
            {
                _techLevelLabel.text = _techParams.Level.ToString();
            }
        }
        
        /// <summary>
        /// When the user has the technology, the technologies screen opens with the owned entry;
        /// otherwise it opens with the level 1 entry from game parameters, if there is one.
        /// </summary>
        private void OnClick()
        {
            if (_techParams != null)
            {
                ShowUIScreen.ShowTechnologiesScreen(_techParams.Id);
                return;
            }

            // FirstOrDefault over the key-value pairs yields a default pair whose Value is null
            // when no key matches, which the check below relies on; the matching value is keyed by
            // level.
            var techs = SA.Shared.Logic.Parameters.GameParameters.GameParams.Instance.Technologies.FirstOrDefault(t => t.Key == _techId);

            if (techs.Value != null && techs.Value.ContainsKey(1))
            {
                var techInfo = techs.Value[1];
                ShowUIScreen.ShowTechnologiesScreen(techInfo.Id);
            }
        }
    }
}
