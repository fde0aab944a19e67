/*
 * Displays one mission option as a button whose icon and active look follow its ButtonType, and
 * passes clicks to a handler given by its owner. Setup sets the type and handler and refreshes the
 * icons. Inactivate turns the button to the inactive look and clears selection. Selected swaps the
 * selected and deselected visuals, and ButtonHandler calls the handler with this button.
 */
using System;
using UI.Helpers;
using UnityEngine;

namespace UI.NWidgets.NMisc
{
    public class MissionButton : MonoBehaviour
    {
        public enum ButtonType
        {
            Attack,
            AttackHyperStation,
            Transport,
            Landing,
            Process,
            Eye,
            Colonization,
            Teleport,
            Select,
            Favorite,
            Inactive
        };

        public GameObject activated;
        public GameObject inactived;
        public GameObject iconAttack;
        public GameObject iconAttackHyperStation;
        public GameObject iconColonization;
        public GameObject iconEye;
        public GameObject iconLanding;
        public GameObject iconProcess;
        public GameObject iconSelect;
        public GameObject iconTransport;
        public GameObject iconTeleport;
        public GameObject iconScan;
        public GameObject iconFavorite;
        public GameObject selected;
        public GameObject deselected;

        /// <summary>
        /// Before Setup this holds the enum default, Attack, so IsActive is true.
        /// </summary>
        ButtonType type;
        Action<MissionButton> missionButtonHandler;

        private bool _selected;

        public ButtonType Type { get { return type; } }

        /// <summary>
        /// Setting it shows exactly one of the selected and deselected objects; setting the same
        /// value again re-applies them.
        /// </summary>
        public bool Selected
        {
            set
            {
                _selected = value;
                CommonUIHelpers.SetActive(selected, _selected);
                CommonUIHelpers.SetActive(deselected, !_selected);
            }
            get { return _selected; }
        }

        public bool IsActive
        {
            get
            {
                return type != ButtonType.Inactive;
            }
        }

        /// <summary>
        /// The handler is kept, so ButtonHandler still forwards clicks after inactivation.
        /// UpdateButton runs before Selected is cleared.
        /// </summary>
        public void Inactivate()
        {
            type = ButtonType.Inactive;
            UpdateButton();
            Selected = false;
        }

        /// <summary>
        /// Selection is left unchanged here.
        /// </summary>
        public void Setup(ButtonType t, Action<MissionButton> handler)
        {
            type = t;
            missionButtonHandler = handler;
            UpdateButton();
        }

        void UpdateButton()
        {
            // Inactive shows only the inactived object and, since no icon belongs to it, hides
            // every icon. Any other type hides inactived and shows its one icon, with Attack and
            // AttackHyperStation using separate icons.
            CommonUIHelpers.SetActive(activated, type != ButtonType.Inactive);
            CommonUIHelpers.SetActive(inactived, type == ButtonType.Inactive);

            CommonUIHelpers.SetActive(iconAttack, type == ButtonType.Attack);
            CommonUIHelpers.SetActive(iconAttackHyperStation, type == ButtonType.AttackHyperStation);
            CommonUIHelpers.SetActive(iconColonization, type == ButtonType.Colonization);
            CommonUIHelpers.SetActive(iconEye, type == ButtonType.Eye);
            CommonUIHelpers.SetActive(iconLanding, type == ButtonType.Landing);
            CommonUIHelpers.SetActive(iconProcess, type == ButtonType.Process);
            CommonUIHelpers.SetActive(iconSelect, type == ButtonType.Select);
            CommonUIHelpers.SetActive(iconTransport, type == ButtonType.Transport);
            CommonUIHelpers.SetActive(iconTeleport, type == ButtonType.Teleport);
            CommonUIHelpers.SetActive(iconFavorite, type == ButtonType.Favorite);
        }

        public void ButtonHandler()
        {
            // With no handler set, a click does nothing.
            if (missionButtonHandler != null)
            {
                missionButtonHandler(this);
            }
        }
    }
}
