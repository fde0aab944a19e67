/*
 * Builds and opens the context menus for a rally slot. RallySlotItemViewModel creates one handler
 * each time a slot item is activated. A click then asks the handler for one of two menus: the slot
 * menu, which exists only for ally slots and offers move up, move down, edit fleet and kick, or
 * the user menu, which offers message and show on map. Each opening builds new option objects and
 * wires their click callbacks to the handler's private actions. It also gives them a newly
 * computed RallyContextMenuModel, so availability matches the rally state at that moment.
 */
using System.Linq;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using Game.GlobalMode.Helpers;
using QUATELOR;
using UI.Helpers;
using UI.NStandalones;
using UnityEngine;

namespace UI.NScreens
{
    public class RallyContextMenuHandler
    {
        private readonly RallySlot _slot;
        private readonly RallyModel _model;
        private readonly RallyUser _currentUser;

        public RallyContextMenuHandler(RallySlot slot, RallyModel model, RallyUser currentUser)
        {
            _slot = slot;
            _model = model;
            _currentUser = currentUser;
        }

        /// <summary>
        /// Enemy slots get no menu: the call does nothing when the slot's side is not the ally
        /// side.
        /// </summary>
        public void ShowSlotMenu(Vector3 target)
        {
            if (_slot.Side.IsAlly) ShowAllySlotMenu(target);
        }

        /// <summary>
        /// Unlike the slot menu, this one opens for either side. The message option reports itself
        /// unavailable for the current user, while the map option is always available.
        /// </summary>
        public void ShowUserMenu(Vector3 target)
        {
            var options = new BaseContextMenuOption[]
            {
                new RallyMessageOption
                {
                    OnClickHandler = SendMessage
                },
                new RallyMapOption
                {
                    OnClickHandler = ShowOnMap
                }
            }.ToList();

            // The flags are computed when the menu opens, so a menu opened after a reorder sees
            // the new CanMoveUp and CanMoveDown values.
            var contextMenuModel = new RallyContextMenuModel(_slot, _model, _currentUser);
            options.ForEach(o => o.Setup(contextMenuModel));

            // Both menus of a slot share the same id; for example, slot index 2 gives
            // RallySlotItem2.
            QUATELORSystem.Instance.ShowContextMenu(new ContextMenuStandaloneWidget.Parameters(options.ToArray(), target)
            {
                Id = $"RallySlotItem{_slot.Index}",
                ShowDisabledOptions = false
            });
        }

        private void ShowAllySlotMenu(Vector3 target)
        {
            var options = new BaseContextMenuOption[]
            {
                new RallyMoveUpOption
                {
                    OnClickHandler = MoveUp
                },
                new RallyMoveDownOption
                {
                    OnClickHandler = MoveDown
                },
                new RallyEditFleetOption
                {
                    OnClickHandler = EditFleet
                },
                new RallyKickOption
                {
                    OnClickHandler = KickUser
                }
            }.ToList();

            var contextMenuModel = new RallyContextMenuModel(_slot, _model, _currentUser);
            options.ForEach(o => o.Setup(contextMenuModel));
            QUATELORSystem.Instance.ShowContextMenu(new ContextMenuStandaloneWidget.Parameters(options.ToArray(), target)
            {
                Id = $"RallySlotItem{_slot.Index}",
                ShowDisabledOptions = false
            });
        }

        private void MoveUp()
        {
            _model.MoveAllyUp(_slot);
        }

        private void MoveDown()
        {
            _model.MoveAllyDown(_slot);
        }

        private void EditFleet()
        {
            ShowUIScreen.ShowSendFleetForRally(_model.Target, _model, _currentUser);
        }

        private void KickUser()
        {
            // The rally is cancelled and the screen left only when the acting user both sits in
            // this slot and commands its side. Every other case goes through RemoveAlly with the
            // slot's user, including a commander acting on another member and a member leaving
            // their own slot.
            if (_currentUser == _slot.User && _slot.User == _slot.Side.Commander)
            {
                RallyHelper.CancelRally(_model);
                QUATELORSystem.Instance.BackToMainScreen();
            }
            else
            {
                _model.RemoveAlly(_slot.User);
            }
        }

        /// <summary>
        /// Assumes the slot holds a user, since both user-menu actions dereference
        /// _slot.User.Planet.
        /// </summary>
        private void SendMessage()
        {
            GameClient.Instance.ConversationsStarter.StartChatByUserId(_slot.User.Planet.UserId);
        }

        private void ShowOnMap()
        {
            GlobalMapModeHelper.ShowObjectOnMap(_slot.User.Planet.Id);
        }
    }

    /// <summary>
    /// Holds a snapshot of permission flags that the option classes read through their Model to
    /// choose titles and availability.
    /// </summary>
    public class RallyContextMenuModel
    {
        public RallyContextMenuModel(RallySlot slot, RallyModel model, RallyUser currentUser)
        {
            // Empty slots and enemy slots leave every flag false, so none of the flag-based slot
            // actions are offered.
            if (slot.User == null || !slot.Side.IsAlly)
            {
                CanMoveUp = false;
                CanMoveDown = false;
                CanEditFleet = false;
                CanMoveDown = false;
                IsCurrentUser = false;
                return;
            }

            // Commander status is checked against the commander of model.Ally.
            IsCommander = currentUser == model.Ally.Commander;
            CanMoveUp = model.CanMoveAllyUp(slot);
            CanMoveDown = model.CanMoveAllyDown(slot);
            IsCurrentUser = currentUser != null && currentUser == slot.User;
            CanEditFleet = IsCurrentUser;
            // Members may remove themselves and the commander may remove anyone; the kick option's
            // title changes between these cases.
            CanKickUser = IsCurrentUser || IsCommander;
        }

        public bool CanMoveUp { get; private set; }
        public bool CanMoveDown { get; private set; }
        public bool CanEditFleet { get; private set; }
        public bool CanKickUser { get; private set; }
        public bool IsCurrentUser { get; private set; }
        public bool IsCommander { get; private set; }
    }
}
