/*
 * Lays out a dialog's title, icon and body text. Setup toggles the title objects and icon
 * container, writes the labels and flags a reposition, which LateUpdate then performs once.
 * Reposition lays out both tables and pins the background's top edge to the title, or to the text
 * when the title is hidden.
 */
using System.Collections.Generic;
using UI.NDialogs;
using UnityEngine;

namespace UI.NScreens
{
    public class DialogContent : MonoBehaviour
    {
        [SerializeField] private UILabel _labelTitle;
        [SerializeField] private UILabel _labelText;
        [SerializeField] private UISprite _iconSprite;
        [SerializeField] private UIWidget _spriteContainer;
        [SerializeField] private UITable _contentTable;
        [SerializeField] private UITable _textTable;
        [SerializeField] private UIWidget _background;
        [SerializeField] private int _topOffset;
        [SerializeField] private List<GameObject> _titleObjects;

        /// <summary>
        /// Question, Warning and Error share one sprite name; None is never looked up because Setup
        /// hides the icon for it.
        /// </summary>
        private static readonly Dictionary<DialogIcon, string> _iconSpriteNames = new Dictionary<DialogIcon, string>
        {
            {DialogIcon.None, string.Empty},
            {DialogIcon.Question, "common_icon_ warning_s"},
            {DialogIcon.Warning, "common_icon_ warning_s"},
            {DialogIcon.Error, "common_icon_ warning_s"}
        };

        private bool _needReposition;

        public void Setup(string title, string text, DialogIcon icon = DialogIcon.None)
        {
            var showTitle = !string.IsNullOrEmpty(title);
            var showIcon = icon != DialogIcon.None;

            _titleObjects.ForEach(o => o.SetActive(showTitle));
            _spriteContainer.gameObject.SetActive(showIcon);

            if (showIcon)
            {
                _iconSprite.spriteName = _iconSpriteNames[icon];
            }

            if (showTitle)
            {
                // Titles are shown upper-cased with invariant culture, so a title of "error"
                // displays as "ERROR".
                _labelTitle.text = title.ToUpperInvariant();
                _labelTitle.ProcessText();
            }

            _labelText.text = text;
            _labelText.ProcessText();
            // Layout waits for LateUpdate, so several Setup calls in one frame reposition only
            // once.
            _needReposition = true;
        }

        [ContextMenu("Reposition")]
        private void Reposition()
        {
            _textTable.Reposition();
            _contentTable.Reposition();

            var anchor = _labelTitle.gameObject.activeSelf ? _labelTitle.transform : _labelText.transform;

            _background.topAnchor.target = anchor;
            _background.topAnchor.relative = 1f;
            // A relative value of 1 ties the background to the anchor's top edge, and _topOffset
            // is added as the absolute offset.
            _background.topAnchor.absolute = _topOffset;
            _background.ResetAndUpdateAnchors();
        }

        private void LateUpdate()
        {
            if (_needReposition)
            {
                _needReposition = false;
                Reposition();
            }
        }
    }
}
