using System;
using Core.Utilities.Extensions;
using DG.Tweening;
using JetBrains.Annotations;
using QUATELOR.Common.Helpers;
using QUATELOR.Widgets;
using SA.ExtensionMethods;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.Helpers;
using UI.NScreens.NHyperBunker;
using UI.NScreens.ShipyardScreen.Tooltips;
using UnityEngine;

namespace UI.NWidgets.V2
{
    /// <summary>
    /// Button clicks reach a listener only between Activate and Dectivate; the widget stays visible
    /// only while its unit has a count above zero.
    /// </summary>
    [RequireComponent(typeof(NWContextUnitItem))]
    public sealed class NWidgetUnitItem : MonoBehaviour
    {
#region Events

        /// <summary>
        /// Вызывается, когда нажата кнопка с типом на виджете
        /// </summary>
        public event Action<NWidgetUnitItem> OnUnitPressed;

#endregion

#region Properties

        public bool IsSelected { get; private set; }
        public bool IsActivated { get; private set; }

        
        /// <summary>
        /// Получить Id юнита, с которым работает данный экземпляр ItemUnitType
        /// </summary>
        public string UnitId => _unitSharedData.Unit == null ? string.Empty : _unitSharedData.Unit.Id;

        public UnitSharedData SharedData => _unitSharedData;

        /// <summary>
        /// The context component is fetched on first use and cached, so calls made before Awake
        /// still find it.
        /// </summary>
        private NWContextUnitItem ViewContext => _viewContext ?? (_viewContext = GetComponent<NWContextUnitItem>());
#endregion

#region VarPrivate

        private NWContextUnitItem _viewContext;
        private UnitSharedData _unitSharedData;
#endregion

#region Methods

        public void Awake()
        {
            // Starts with the selected-count label at zero and its container and border hidden
            // until data says otherwise.
            ViewContext.LabelQuantitySelected.SetValue(0, NAnimatedData.DivideWithCommas);

            ViewContext.ContainerQuantitySelected.SetActive(false);
            ViewContext.SelectionBorder.gameObject.SetActive(false);
        }
        
        /// <summary>
        /// Инициализация кнопки для работы с конкретным типом юнита
        /// </summary>
        public void Init([NotNull] UnitSharedData unitSharedData)
        {
            // Init only stores the data and redraws; it does not subscribe, so later data changes
            // are not drawn until Activate.
            _unitSharedData = unitSharedData;
            UpdateWidget();
        }

        /// <summary>
        /// Включить кнопку для работы с конкретным типом юнита
        /// Подписываемся на кнопку и флот игрока. Отображаем юниты если количество не 0.
        /// </summary>
        public void Activate()
        {
            ViewContext.Button.onClick.AddIfNotPresent(ButtonPressedHandler);

            // Subscribing with += on each call means a second Activate without Dectivate delivers
            // OnChange twice.
            _unitSharedData.OnChange += OnDataChanged;

            IsActivated = true;

            UpdateWidget();
        }

        /// <summary>
        /// Выключить кнопку для работы с конкретным типом юнита
        /// Отписываемся от кнопки и флота игрока. Скрываем виджет.
        /// </summary>
        public void Dectivate()
        {
            // Clearing the unit before unsubscribing may raise OnChange while still subscribed,
            // and the next UpdateWidget hides the object because Unit is null.
            _unitSharedData.Unit = null;

            ViewContext.Button.onClick.RemoveIfPresent(ButtonPressedHandler);
            _unitSharedData.OnChange -= OnDataChanged;

            IsActivated = false;
        }

        /// <summary>
        /// Выделить кнопку с юнитом.
        /// </summary>
        public void Select()
        {
            IsSelected = true;

            ViewContext.SelectionBorder.gameObject.SetActive(true);
        }

        /// <summary>
        /// Убрать выделение с кнопки с юнитом.
        /// </summary>
        public void Deselect()
        {
            IsSelected = false;

            // Selection is cleared through the shared data, so the border and count refresh only
            // if that assignment raises OnChange to an active widget.
            _unitSharedData.SelectedCount = 0;
        }

        /// <summary>
        /// Отключить возможность реагировать на клик.
        /// </summary>
        public void DisableButton() => ViewContext.Button.gameObject.SetActive(false);

        private void ButtonPressedHandler() => OnUnitPressed?.Invoke(this);

        private void OnDataChanged() => UpdateWidget();

        private void UpdateWidget()
        {
            // Hides the widget when there is no unit or its count is zero; the early return below
            // then skips all label work.
            gameObject.SetActive(_unitSharedData.Unit != null && _unitSharedData.Unit.Count > 0);

            if (_unitSharedData.Unit == null)
                return;

            ViewContext.SelectionBorder.gameObject.SetActive(IsSelected);
            ViewContext.SpriteUnit.spriteName = IconsHelper.GetDefaultEntitySpriteName(GameParams.Instance.GetUnitParams(_unitSharedData.Unit.Id));
            ViewContext.LabelQuantity.text = _unitSharedData.Unit.Count.ToString();

            // The selected-count container shows only for a nonzero count, after the value is
            // truncated to int.
            ViewContext.ContainerQuantitySelected.SetActive((int) _unitSharedData.SelectedCount != 0);
            ViewContext.LabelQuantitySelected.AnimateValue((long) _unitSharedData.SelectedCount, NAnimatedData.DivideWithCommas);
        }

#endregion
    }
}
