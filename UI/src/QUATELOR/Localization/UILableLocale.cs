/*
 * A simpler label localizer. In Awake it sets the sibling UILabel's text from Id and stays
 * subscribed to language changes until destroyed, even while disabled. If there is no label, it
 * never subscribes.
 */
using UnityEngine;
namespace QUATELOR.Localization
{
    public class UILableLocale : MonoBehaviour
    {
        public string Id;
        private UILabel _label;

        protected virtual void Awake()
        {
            _label = GetComponent<UILabel>();

            if (_label != null)
            {
                NLocaleSystem.OnLangChange += OnLangChange;

                OnLangChange();
            }
        }

        private void OnLangChange()
        {
            _label.text = NLocaleSystem.GetString(Id);
        }

        private void OnDestroy()
        {
            NLocaleSystem.OnLangChange -= OnLangChange;
        }
    }
}
