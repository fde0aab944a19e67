using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Storable.Corporations;
using UnityEngine;

namespace UI.NWidgets.V2
{
    /// <summary>
    /// The "find my place" button of a rating list: it shows the player's avatar (or the corporation's flag in a
    /// corporate rating) and sits above the list when the player's row is above the visible part, below it otherwise.
    /// Pressing it is handled by the list through Button.
    /// </summary>
    public class NFindMyPositionWidget : MonoBehaviour
    {
        [SerializeField] private UIButton _button;
        [SerializeField] private GameObject _content;
        [SerializeField] private NWidgetSocialAvatar _avatar;
        [SerializeField] private NCorpFlagWidget _corporationFlag;
        [SerializeField] private Transform _topPlace;
        [SerializeField] private Transform _bottomPlace;

        public UIButton Button => _button;

        public bool IsShown { get; private set; }

        public void Activate(User user)
        {
            ShowAvatar(true);
            if (_avatar != null && user != null)
            {
                _avatar.SetTexture(user.AvatarUrl, 50, 50, false);
                _avatar.SetRank(user.Power);
            }
        }

        public void Activate(CorporationFlag flag)
        {
            ShowAvatar(false);
            if (_corporationFlag != null)
            {
                _corporationFlag.Setup(flag);
            }
        }

        /// <summary>
        /// atTop puts the button above the list.
        /// </summary>
        public void Show(bool atTop, bool instantly)
        {
            var place = atTop ? _topPlace : _bottomPlace;
            if (place != null)
            {
                transform.position = place.position;
            }

            IsShown = true;
            SetVisible(true);
        }

        public void Hide(bool instantly)
        {
            IsShown = false;
            SetVisible(false);
        }

        public void Deactivate(bool instantly)
        {
            Hide(instantly);
        }

        private void ShowAvatar(bool showAvatar)
        {
            if (_avatar != null)
            {
                _avatar.gameObject.SetActive(showAvatar);
            }

            if (_corporationFlag != null)
            {
                _corporationFlag.gameObject.SetActive(!showAvatar);
            }
        }

        private void SetVisible(bool visible)
        {
            if (_content != null)
            {
                _content.SetActive(visible);
            }
            else
            {
                gameObject.SetActive(visible);
            }
        }
    }
}
