/*
 * Confirmation dialog whose Init picks a button layout from YesNoDialogParameters and whose
 * buttons report a YesNoDialogResult through the stored callback. A price function without the
 * resources flag shows a premium yes button with that cost. Otherwise the plain yes button is
 * used, and the resources flag swaps the no button for an additional button showing the price with
 * a resource icon. Awake wires every button once, the abort button and the back key report a back
 * result, and Init ends by repositioning the button table.
 */
using System;
using Core;
using Core.Utilities.Extensions;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Widgets.Buttons;
using UI.NScreens;
using UI.NWidgets.V2;
using UnityEngine;

namespace UI.NDialogs.DialogYesNo
{
    /// <summary>
    /// Dialog contains title, message and buttons yes and no. Pressing on the buttons allows the user to confirm or decline actions.
    /// </summary>
    public class YesNoDialog : MonoBehaviour, IDialog
    {
        [SerializeField] private DialogContent _dialogContent;
        [SerializeField] private WidgetButtonPremium _buttonYesWithPrice;
        [SerializeField] private NLocalizedButton _buttonYes;
        [SerializeField] private NLocalizedButton _buttonNo;
        [SerializeField] private NLocalizedButton _buttonAbort;
        [SerializeField] private NValueButton _buttonAdditional;
        [SerializeField] private UITable _buttonsContainer;

        private Action<INUIDialogResult> _onFinished;

        #region BUTTONS

        public void OnButtonYesClick()
        {
            _onFinished.Invoke(new YesNoDialogResult(true));
        }

        public void OnButtonNoClick()
        {
            _onFinished.Invoke(new YesNoDialogResult(false));
        }
        
        /// <summary>
        /// Reports no with BackClicked set, letting callers tell the abort button or back key apart
        /// from an explicit no.
        /// </summary>
        public void OnButtonEscClicked()
        {
            _onFinished.Invoke(new YesNoDialogResult(false,true));
        }
        #endregion

        #region IDialog

        public virtual void Init(INUIDialogParameters parameters, Action<INUIDialogResult> onFinished)
        {
            _onFinished = onFinished;
            var yesNoDialogParameters = (YesNoDialogParameters) parameters;

            _dialogContent.Setup(yesNoDialogParameters.Title, yesNoDialogParameters.Text);
            _buttonYes.SetText(yesNoDialogParameters.ButtonYesText);
            _buttonNo.SetText(yesNoDialogParameters.ButtonNoText);
            _buttonAdditional.Setup(yesNoDialogParameters.ButtonNoText);

            // The abort button is shown only when the abort text is non-empty;
            // TimeDialogParameters and the price constructor without abort text pass an empty
            // string.
            _buttonAbort.gameObject.SetActive(!string.IsNullOrEmpty(yesNoDialogParameters.ButtonAbortText));
            _buttonAbort.SetText(yesNoDialogParameters.ButtonAbortText);
            
            

            var needPremium = yesNoDialogParameters.GetPrice != null;

            // Example: GetPrice returning 50 with NeedResources false shows the premium button
            // costing 50 and hides plain yes; the no and additional buttons keep whatever active
            // state they already had.
            if (needPremium && !yesNoDialogParameters.NeedResources)
            {
                _buttonYesWithPrice.gameObject.SetActive(true);
                _buttonYes.gameObject.SetActive(false);
                _buttonYesWithPrice.SetCost(yesNoDialogParameters.GetPrice());
            }
            else
            {
                _buttonAdditional.gameObject.SetActive(yesNoDialogParameters.NeedResources);
                // This branch calls GetPrice, so NeedResources needs a price function; resource
                // types other than the three listed leave the icon name empty.
                if (yesNoDialogParameters.NeedResources)
                {
                    string icon = string.Empty;

                    switch (yesNoDialogParameters.TypeResources)
                    {
                        case SA.Shared.Logic.Storable.UserLogic.Resources.Type.AM:
                            icon = "content_resource_am_L";
                            break;
                        case SA.Shared.Logic.Storable.UserLogic.Resources.Type.Polymer:
                            icon = "content_resource_poly_L";
                            break;
                        case SA.Shared.Logic.Storable.UserLogic.Resources.Type.Metal:
                            icon = "content_resource_metal_L";
                            break;
                    }
                    _buttonAdditional.Setup(yesNoDialogParameters.GetPrice(), NValueButton.DepricatedLegacyValueFormat.Short, string.Empty, icon);
                }

                _buttonNo.gameObject.SetActive(!yesNoDialogParameters.NeedResources);
                _buttonYes.gameObject.SetActive(true);
                _buttonYesWithPrice.gameObject.SetActive(false);
            }

            // Repositions after toggling the buttons so the table lays out only the active ones.
            _buttonsContainer.Reposition();
        }

        #endregion

        private void Awake()
        {
            _buttonYes.onClick.AddIfNotPresent(OnButtonYesClick);
            _buttonYesWithPrice.OnButtonClickAction += OnButtonYesClick;
            // The additional button reports the same result as no.
            _buttonAdditional.onClick.AddIfNotPresent(OnButtonNoClick);
            _buttonNo.onClick.AddIfNotPresent(OnButtonNoClick);
            _buttonAbort.onClick.AddIfNotPresent(OnButtonEscClicked);
        }

        private void Update()
        {
            if (MainApplication.Instance.BackKey.ConsumeBackKey())
            {
                OnButtonEscClicked();
            }
        }
    }
}
