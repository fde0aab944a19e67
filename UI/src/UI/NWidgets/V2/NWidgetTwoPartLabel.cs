using UnityEngine;

namespace UI.NWidgets.V2
{
    /// <summary>
    /// A caption and its value in two labels, e.g. "Engine type:" and the engine's name.
    /// </summary>
    public class NWidgetTwoPartLabel : MonoBehaviour
    {
        [SerializeField] private UILabel _titleLabel;
        [SerializeField] private UILabel _valueLabel;
        [SerializeField] private UITable _table;

        public void Setup(string title, string value)
        {
            if (_titleLabel != null)
            {
                _titleLabel.text = title;
            }

            if (_valueLabel != null)
            {
                _valueLabel.text = value;
            }

            if (_table != null)
            {
                _table.Reposition();
            }
        }
    }
}
