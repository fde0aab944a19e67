/*
 * Keeps a UILabel's text in step with a localization id. ApplyChange looks up the id through
 * NLocaleSystem, wraps the result in the optional Format pattern and uppercases it if set. It runs
 * on Awake, on enable, on each OnLangChange while the component is enabled, and whenever Id or Set
 * assigns a new id. Outside play mode it also runs every frame, so the editor shows localized
 * text.
 */
using UnityEngine;

namespace QUATELOR.Localization
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(UILabel))]
    public class QUATELORLabelLocale : MonoBehaviour
    {
        [SerializeField]
        private string id;

        [SerializeField]
        private bool Uppercase = false;

        /// <summary>
        /// Composite format applied to the localized text as {0}; for example, "{0}:" turns the
        /// text Name into "Name:".
        /// </summary>
        [SerializeField]
        protected string Format;

        private UILabel _label;

        public string Id
        {
            get { return id; }
            set
            {
                id = value;
                ApplyChange();
            }
        }

        public void Set(string id)
        {
            this.id = id;
            ApplyChange();
        }

        /// <summary>
        /// The given text is not stored, so the next ApplyChange with a non-empty id overwrites it,
        /// for example on a language change or on re-enable.
        /// </summary>
        public void SetText(string text)
        {
            if (_label == null)
            {
               _label = GetComponent<UILabel>();
            }

            _label.text = Uppercase ? text.ToUpper() : text;
        }

        protected virtual void Awake()
        {
            ApplyChange();
        }

        protected virtual void OnEnable()
        {
            // Paired with the removal in OnDisable. A disabled label misses language changes, but
            // it catches up here when enabled again.
            NLocaleSystem.OnLangChange += ApplyChange;
            ApplyChange();
        }

        protected virtual void OnDisable()
        {
            NLocaleSystem.OnLangChange -= ApplyChange;
        }

        protected void Update()
        {
            if (!Application.isPlaying)
            {
                ApplyChange();
            }
        }

        private void ApplyChange()
        {
            if (_label == null)
            {
               _label = GetComponent<UILabel>();
            }

            // Without a label, nothing can be written, so the update is skipped.
            if (_label == null)
            {
                return;
            }

            // An empty id leaves whatever text the label already has.
            if (!string.IsNullOrEmpty(id))
            {
                var localizedValue = NLocaleSystem.GetString(id);
                var formattedString = string.IsNullOrEmpty(Format)
                    ? localizedValue
                    : string.Format(Format, localizedValue);
                _label.text = Uppercase ? formattedString.ToUpper() : formattedString;
            }
        }
    }
}
