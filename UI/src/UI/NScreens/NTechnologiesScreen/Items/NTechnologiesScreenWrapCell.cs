/*
 * Lays out one column of the technology screen as three stacked item views (top, middle, bottom)
 * fed from a single row model. Setup builds the slot-to-button map once and then passes each
 * slot's cell model to its item. GetItem and GetButton look items up afterwards, so GetButton
 * needs Setup to have run first. Every physics step, the container is recentred vertically against
 * this object's widget.
 */
using System.Collections.Generic;
using UI.NScreens.NTechnologiesScreen.Model;
using UnityEngine;

namespace UI.NScreens.NTechnologiesScreen.Items
{
    public class NTechnologiesScreenWrapCell : MonoBehaviour
    {
        [SerializeField] private NTechnologiesScreenWrapCellItem _wrapItemTop;
        [SerializeField] private NTechnologiesScreenWrapCellItem _wrapItemMid;
        [SerializeField] private NTechnologiesScreenWrapCellItem _wrapItemBot;
        [SerializeField] private UIWidget _widgetContainer;

        private bool _isInited;
        private Vector3 _cachedPosition;
        private UIWidget _wrapperWidget;

        private Dictionary<TechnologiesRowModel.Cell, UIButton> _buttons = new Dictionary<TechnologiesRowModel.Cell, UIButton>();

        private void Awake()
        {
            _wrapperWidget = GetComponent<UIWidget>();
            // Only x and z of this copy are kept, because FixedUpdate overwrites y every step.
            _cachedPosition = new Vector3(_widgetContainer.transform.localPosition.x,
                _widgetContainer.transform.localPosition.y, _widgetContainer.transform.localPosition.z);
        }

        public void Setup(TechnologiesRowModel cellModel)
        {
            Init();
            _wrapItemTop.Setup(cellModel.TopCell);
            _wrapItemMid.Setup(cellModel.MidCell);
            _wrapItemBot.Setup(cellModel.BotCell);
        }

        public NTechnologiesScreenWrapCellItem GetItem(string techId)
        {
            if (_wrapItemTop.TechnologyID == techId)
                return _wrapItemTop;
            if (_wrapItemMid.TechnologyID == techId)
                return _wrapItemMid;
            if (_wrapItemBot.TechnologyID == techId)
                return _wrapItemBot;
            return null;
        }
        
        private void FixedUpdate()
        {
            // Example: a wrapper 300 high and a container 200 high give an offset of 50, so the
            // container sits at y = -50; the absolute value gives the same shift when the
            // container is the taller one.
            float offset = Mathf.Abs(_wrapperWidget.height - _widgetContainer.height) * 0.5f;
            _cachedPosition.y = -offset;
            _widgetContainer.transform.localPosition = _cachedPosition;
        }

        public UIButton GetButton(TechnologiesRowModel.Cell cell)
        {
            return _buttons[cell];
        }

        private void Init()
        {
            // The guard stops repeated Setup calls from adding the same keys twice, which
            // Dictionary.Add would reject with an exception.
            if (_isInited) return;
            _buttons.Add(TechnologiesRowModel.Cell.Top, _wrapItemTop.GetButton());
            _buttons.Add(TechnologiesRowModel.Cell.Mid, _wrapItemMid.GetButton());
            _buttons.Add(TechnologiesRowModel.Cell.Bot, _wrapItemBot.GetButton());
            _isInited = true;
        }
    }
}
