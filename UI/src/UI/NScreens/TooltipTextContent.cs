/*
 * Fills a tooltip's header and description labels and sizes the content widget to the height of
 * the labels container, both on Setup and on every enable. RefreshSize makes the labels lay out
 * their text and the container update its anchors first, so the height read afterwards reflects
 * the new text.
 */
using UnityEngine;


namespace UI.NScreens
{
    public class TooltipTextContent : MonoBehaviour
    {
        #region Private members

        [SerializeField] private UILabel _headerLabel;
        [SerializeField] private UILabel _descriptionLabel;
        [SerializeField] private UIWidget _labelsContainer;
        [SerializeField] private UIWidget _content;

        #endregion

        #region Public methods

        public void Setup(string header, string description)
        {
            _headerLabel.text = header;
            _descriptionLabel.text = description;

            RefreshSize();
        }

        [ContextMenu("Refresh Size")]
        public void RefreshSize()
        {
            // If either widget is missing, sizing is skipped, while Setup has still assigned the
            // label texts.
            if (_content == null || _labelsContainer == null)
                return;

            // Force all labels to process their text
            _headerLabel.ProcessText(false, true);
            _descriptionLabel.ProcessText(false, true);
            _labelsContainer.UpdateAnchors();
            _content.height = _labelsContainer.height;

            var labelPosition = _labelsContainer.transform.localPosition;
            // Centers the container vertically by half its height. Unity rounds halves to even, so
            // a height of 85 gives 42.5, which rounds to 42.
            labelPosition.y = Mathf.RoundToInt(_labelsContainer.height / 2f);
            _labelsContainer.transform.localPosition = labelPosition;
        }

        #endregion

        #region Unity
        private void OnEnable()
        {
            RefreshSize();
        }
        #endregion
    }
}
