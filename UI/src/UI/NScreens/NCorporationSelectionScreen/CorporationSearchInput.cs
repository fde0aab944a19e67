/*
 * Search box widget for corporation names. Init wires the open button, input submit and cancel
 * button, then collapses so only the open button shows. Opening clears the text, shows the search
 * widget and attaches a validator that lets through only letters, digits and control characters.
 * Submitting non-empty text raises Submit; submitting empty text or pressing cancel raises
 * Canceled and collapses back to the open button.
 */
namespace UI.NScreens.NCorporationSelectionScreen
{
    using System;
    using UI.NWidgets;
    using UnityEngine;

    public class CorporationSearchInput : MonoBehaviour
    {
        [SerializeField]
        protected UIButton OpenSearchButton;

        [SerializeField]
        protected GameObject SearchWidget;

        [SerializeField]
        protected UIInput InputSearch;

        [SerializeField]
        protected UIButton ButtonCancel;

        public event Action<string> Submit;

        public event Action Canceled;

        public void Init()
        {
            OpenSearchButton.onClick.Add(new EventDelegate(OnOpenSearchButtonPressed));
            InputSearch.onSubmit.Add(new EventDelegate(OnSubmitBridge));
            ButtonCancel.onClick.Add(new EventDelegate(OnCanceledBridge));

            ClearSearchState();
        }

        public string GetInput()
        {
            return InputSearch.value;
        }
        
        public void Reset()
        {
            InputSearch.value = string.Empty;
        }

        public void Uninit()
        {
            InputSearch.onSubmit.Clear();
            ButtonCancel.onClick.Clear();
        }

        private void OnSubmitBridge()
        {
            var input = InputSearch.value;

            // An empty submit is handled as a cancel, so the owning state reloads its default list
            // instead of searching for an empty string.
            if (string.IsNullOrEmpty(input))
            {
                OnCanceled();
            }
            else
            {
                OnSubmit(InputSearch.value);
            }
        }

        private void OnCanceledBridge()
        {
            InputSearch.value = string.Empty;
            OnCanceled();
        }

        protected virtual void OnCanceled()
        {
            // Copying the event to a local before the null check means the delegate invoked is the
            // same one that was checked.
            var action = Canceled;
            if (action != null)
            {
                action();
            }

            // Collapsing also detaches the validator, which is attached again on the next open.
            ClearSearchState();
        }

        protected virtual void OnSubmit(string searchValue)
        {
            var action = Submit;
            if (action != null)
            {
                action(searchValue);
            }
        }

        private void OnOpenSearchButtonPressed()
        {
            InputSearch.value = string.Empty;
            SearchWidget.SetActive(true);
            // The validator is added on each open and removed in ClearSearchState; removing a
            // delegate that was never added does nothing, so the clear in Init is harmless.
            InputSearch.onValidate += OnNameValidate;
            OpenSearchButton.gameObject.SetActive(false);
        }

        private void ClearSearchState()
        {
            InputSearch.onValidate -= OnNameValidate;
            SearchWidget.SetActive(false);
            OpenSearchButton.gameObject.SetActive(true);
        }

        private char OnNameValidate(string text, int charIndex, char addedChar)
        {
            // Control characters pass through unchanged.
            if (char.IsControl(addedChar))
            {
                return addedChar;
            }

            if (!char.IsLetterOrDigit(addedChar))
            {
                // Any other character that is not a letter or digit, such as '-' or a space, maps
                // to '\0'; for example, typing "ab-c" offers only a, b and c.
                return '\0';
            }
            
            return addedChar;
        }
    }
}
