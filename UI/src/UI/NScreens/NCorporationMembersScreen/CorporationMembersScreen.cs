/*
 * Shows the player's own corporation members grouped into expandable tiers. On activation it
 * subscribes to corporation warning events and requests the corporation info, then loads the
 * members and builds one expander for the leader plus one for each efficiency tier from 10 down to
 * 1. Each expander gets the shared row pool. Join, tier-change and leave events move rows between
 * expanders, creating or destroying expanders as needed, and each change asks the table to
 * reposition for the next three frames. While the screen is shown the content is rebuilt once a
 * minute has passed since the last load; hiding clears it and unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.LogicContext.Warnings;
using Core;
using QUATELOR.Localization;
using QUATELOR.Screens;
using QUATELOR.Widgets;
using SA.Common.SharedProviders;
using UI.NScreens.NCorporationMainScreen.ViewModel;
using UI.NScreens.NLocalMapScreen;
using UnityEngine;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Context;
using SA.Shared.Logic.Modules.UserLogic.Context.Events.Corporation;
using SA.Shared.Logic.Modules.World.Corporations;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Transferable.Corporations;
using SA.Shared.Logic.Utilities;
using UI.NStandalones;

namespace UI.NScreens.NCorporationMembersScreen
{
    public class CorporationMembersScreen : QUATELORScreen, ICorporationMembersScreen
    {
        [SerializeField]
        protected CorporationTooltipViewContainer TooltipContainer;

        [SerializeField]
        private UISprite _contextMenuFadeTop;

        [SerializeField]
        private UISprite _contextMenuFadeBot;

        public NScrollView ScrollView;
        public UIWidget Widget;

        public UITable ObjectTable;
        public GameObject ExpanderPrefab;

        public CorporationMembersScreenElementsPool Pool;

        public override ScreenType ScreenType
        {
            get { return ScreenType.CorporationMembers; }
        }

        /// <summary>
        /// One popup object serves every row; it gets the two fade sprites again on each
        /// activation.
        /// </summary>
        private CorporationMembersScreenInteractionPopupViewModel _interactionPopupObject = new CorporationMembersScreenInteractionPopupViewModel();
        private CorporationMembersCollection _membersCollection;

        private readonly List<CorporationMembersTierScript> _memberExpanders = new List<CorporationMembersTierScript>();

        private ClientCorporationWarnings _corporationClientWarnings;

        /// <summary>
        /// Salaries keyed by tier number. This stays null until an info response succeeds, and a
        /// failed response keeps the previous value; while it is null every salary is 0.
        /// </summary>
        private IDictionary<int, int> _tiersSalaries;

        private CorporationMembersScreenParams _paramsWindow;

        /// <summary>
        /// Time the expanders were last built. Null turns off the one-minute refresh in
        /// ScreenUpdate.
        /// </summary>
        private DateTime? _lastContentUpdateTime;

        /// <summary>
        /// RepositionTable sets this to 3, so the table is repositioned now and again on each of
        /// the next three updates.
        /// </summary>
        private int _repositionFrames;

        protected override void ActivateContents(AbstractScreenParameters parameters)
        {
            base.ActivateContents(parameters);

            // With `as`, any other parameter type gives null, and CreateExpander reads Width from
            // this value, so the screen has to be opened with CorporationMembersScreenParams.
            _paramsWindow = parameters as CorporationMembersScreenParams;
            _interactionPopupObject.Init(_contextMenuFadeTop, _contextMenuFadeBot);

            // The cast throws if the logic context's warnings are not the client implementation.
            _corporationClientWarnings = (ClientCorporationWarnings) GameClient.Instance.LogicContext.CorporationWarnings;

            // Each activation adds these handlers once, and ScreenHideStarted removes them, so
            // activations and hides must come in pairs or handlers pile up.
            _corporationClientWarnings.MemberJoinedTheCorporationEvent += OnCorporationJoined;
            _corporationClientWarnings.MemberTierChangedEvent += OnMemberTierChanged;
            _corporationClientWarnings.MemberLeftTheCorporationEvent += OnMemberLeftCorporation;
            _corporationClientWarnings.RemovedFromCorporationEvent += OnRemovedFromCorporation;

            UpdateContent();
        }

        protected void UpdateContent()
        {
            // Recreates the pooled rows before any expander asks for them.
            Pool.FillUp();
            // The table is built inside this callback, so nothing is shown until the info response
            // arrives.
            GameClient.Instance.CorporationSystem.Actions.GetOwnCorporationInfo(info =>
            {
                if (info.Success)
                    _tiersSalaries = info.Data.SalariesByTiers;

                _membersCollection = new CorporationMembersCollection();
                // LoadMembers hands the loaded list to ActivateExpanders, which builds the
                // expanders.
                _membersCollection.LoadMembers(ActivateExpanders);

                // The custom sort orders expanders by Tier, highest first, so the leader's tier
                // number of 1000 puts it on top.
                ObjectTable.sorting = UITable.Sorting.Custom;
                ObjectTable.onCustomSort = ExpandersSort;
                RepositionTable();
                ScrollView.OnContentRefreshed();
            });
        }

        protected override void ScreenHideStarted()
        {
            base.ScreenHideStarted();
            // Content is cleared before the handlers are removed.
            ClearContent();
            // Null here stops a pending timed refresh from firing after the screen is hidden.
            _lastContentUpdateTime = null;
            _corporationClientWarnings.MemberJoinedTheCorporationEvent -= OnCorporationJoined;
            _corporationClientWarnings.MemberTierChangedEvent -= OnMemberTierChanged;
            _corporationClientWarnings.MemberLeftTheCorporationEvent -= OnMemberLeftCorporation;
            _corporationClientWarnings.RemovedFromCorporationEvent -= OnRemovedFromCorporation;
        }

        private void ClearContent()
        {
            // Releasing each expander first lets it hand its rows back before the table children
            // are destroyed.
            _memberExpanders.ForEach(expander =>
            {
                expander.Release();
            });
            _memberExpanders.Clear();

            ObjectTable.transform.DestroyChildren();
            Pool.Clear();
            var store = GameClient.Instance.MembersStore;
            // Every member is marked as viewed whenever the content is dropped, and that includes
            // the timed refresh.
            store.MarkViewedAll();
        }

        public void RepositionTable()
        {
            ObjectTable.repositionNow = true;
            ScrollView.RefreshCenteringScript();
            _repositionFrames = 3;
        }

        protected override void OnBackButtonPressed()
        {
            TooltipContainer.Hide();
            base.OnBackButtonPressed();
        }

        protected override void ScreenHideFinished()
        {
            TooltipContainer.Hide();
            base.ScreenHideFinished();
        }

        protected override void ScreenUpdate()
        {
            base.ScreenUpdate();

            if(_repositionFrames > 0)
            {
                _repositionFrames--;

                ObjectTable.repositionNow = true;
                ScrollView.RefreshCenteringScript();
            }

            // The `??` fallback never applies, because HasValue has already been checked. For
            // example, content built at time T is rebuilt on the first frame where Now minus T is
            // at least 60 seconds. The time is set to null first, so no second refresh starts
            // before ActivateExpanders stamps a new time.
            if (_lastContentUpdateTime.HasValue && (SharedTime.Instance.Now - (_lastContentUpdateTime ?? SharedTime.Instance.Now)) >= TimeSpan.FromMinutes(1))
            {
                _lastContentUpdateTime = null;
                ClearContent();
                UpdateContent();
            }
        }

        private void ActivateExpanders(List<CorporationMemberFullViewModel> memberViewModel)
        {
            // The leader gets its own expander with tier number 1000, above tiers 1 to 10, and
            // isLeader selects the leader salary.
            CreateExpander(memberViewModel.Where(z => z.Info.Rank == CorporationRank.Leader).ToList(), 1000, true);
            // Takes the leader out of the caller's list so it is not listed again in its
            // efficiency tier. When there is no leader, Remove(null) just returns false.
            memberViewModel.Remove(memberViewModel.FirstOrDefault(z => z.Info.Rank == CorporationRank.Leader));

            // Only tiers 10 down to 1 get expanders, so a member whose tier is outside 1 to 10 is
            // not shown.
            for (var tier = 10; tier >= 1; tier--)
                CreateExpander(memberViewModel.Where(z => z.Info.EfficiencyTier == tier).ToList(), tier);

            RepositionTable();

            // This stamp starts the one-minute refresh countdown.
            _lastContentUpdateTime = SharedTime.Instance.Now;
        }

        private void CreateExpander(List<CorporationMemberFullViewModel> members, int tierNumber, bool isLeader = false)
        {
            // Empty tiers get no expander.
            if (members.Count == 0)
                return;

            var salary = 0;
            var expanderView = NGUITools.AddChild(ObjectTable.gameObject, ExpanderPrefab);
            var expander = expanderView.GetComponent<CorporationMembersTierScript>();
            // For the leader the key is the number of salary entries; with 11 entries, for
            // example, the key is 11. For other members the key is the tier number. A missing key
            // leaves salary at 0 through TryGetValue's default, and a null dictionary skips the
            // lookup.
            _tiersSalaries?.TryGetValue(isLeader ? _tiersSalaries.Count : tierNumber, out salary);
            // Depends on _paramsWindow being set in ActivateContents.
            expander.SetWidth(_paramsWindow.Width);
            expander.Activate(members, this, Pool, tierNumber, salary, isLeader: isLeader, parentScrollView: ScrollView);

            _memberExpanders.Add(expander);
        }

        public void ShowInteractionPopupObject(Action onClosingAction, CorporationMemberInfo targetInfo, UserCorporationMemberInfo initiatorInfo, CorporationMemberView view)
        {
            _interactionPopupObject.Activate(onClosingAction, targetInfo, initiatorInfo, view);
            MainApplication.Instance.Analytics.Input.TapDropDown("CorporationMember");
        }

        public void ShowToolTip(CorporationMemberFullViewModel member, Vector3 targetPosition)
        {
            TooltipContainer.Show(member, targetPosition);
            MainApplication.Instance.Analytics.Input.TapTooltip("CorporationMember");
        }

        private void OnMemberLeftCorporation(MemberLeftTheCorporationEventArgs args)
        {
            RepositionTable();
            CorporationMemberFullViewModel user = null;
            var expander = _memberExpanders.FirstOrDefault(x => x.HasMember(args.UserId));
            var corpModule = GameClient.Instance.User.Corporations;
            // Only the Banned and CorporationLeft reasons remove a row and show a popup; any other
            // reason only repositions the table.
            switch (args.Reason)
            {
                case CorporationMemberRemovalReason.Banned:
                    if (expander != null)
                        user = RemoveFromExpander(expander, args.UserId);

                    // The kick message is filled in with the corporation name only, while the
                    // leave message also takes the member's name.
                    MainApplication.Instance.UIPopupSystem.CreateBlueInfoPopup(string.Format(NLocaleSystem.GetString("popup_alliancekicked"), corpModule.Name));
                    break;
                case CorporationMemberRemovalReason.CorporationLeft:
                    if (expander != null)
                        user = RemoveFromExpander(expander, args.UserId);

                    MainApplication.Instance.UIPopupSystem.CreateBlueInfoPopup(string.Format(NLocaleSystem.GetString("popup_allianceleaved"), args.UserName, corpModule.Name));
                    break;
            }

            if (user != null)
                RepositionTable();
        }

        /// <summary>
        /// The viewer who leaves or is kicked has no members to see: as the main screen does (which lies hidden under
        /// this full screen), the base is opened and the history cleared.
        /// </summary>
        private void OnRemovedFromCorporation(IBasicCorporationInfo info, CorporationMemberRemovalReason reason)
        {
            MainApplication.Instance.QUATELORSystem.ShowScreenAndClearHistory(ScreenType.Base);
        }

        private void OnMemberTierChanged(int userId, int tierIndex, CorporationMemberTierChangeType c)
        {
            // The member's row is taken out of its current expander, given efficiency 0 and the
            // new tier, and then added to the matching expander, which is created if it is
            // missing. A member who is not shown is not added.
            var expander = _memberExpanders.FirstOrDefault(x => x.HasMember(userId));
            CorporationMemberFullViewModel user = null;
            if (expander != null)
                user = RemoveFromExpander(expander, userId);

            if (user != null)
            {
                user.Info.Efficiency = 0;
                user.Info.EfficiencyTier = tierIndex;
                AddUserIntoTier(user, user.Info.EfficiencyTier);
            }

            RepositionTable();
        }

        private CorporationMemberFullViewModel RemoveFromExpander(CorporationMembersTierScript expander, int userId)
        {
            // The removed model is returned so the caller can put it into another tier.
            var result = expander.RemoveUser(userId);
            // RemoveUser collapses an expander only when it takes its last member, so an emptied
            // expander is destroyed here and one that still holds members stays.
            if (!expander.Expanded)
            {
                expander.Release();
                _memberExpanders.Remove(expander);
                // The expander is released and dropped from the list before its object is
                // destroyed, so later lookups cannot find it.
                NGUITools.Destroy(expander.gameObject);
            }
            return result;
        }

        private void OnCorporationJoined(MemberJoinedTheCorporationEventArgs data)
        {
            // The member is loaded asynchronously and placed in the expander for their efficiency
            // tier once the load finishes.
            _membersCollection.LoadMember(data.UserId, userModel =>
            {
                AddUserIntoTier(userModel, userModel.Info.EfficiencyTier);
                RepositionTable();
            });
        }

        private void AddUserIntoTier(CorporationMemberFullViewModel userModel, int tierIndex)
        {
            // Finds the first expander with this Tier. If there is none, a non-leader expander is
            // created with that tier's salary.
            var expander = _memberExpanders.FirstOrDefault(x => x.Tier == tierIndex);
            if (expander != null)
                expander.AddUser(userModel);
            else
                CreateExpander(new List<CorporationMemberFullViewModel> {userModel}, tierIndex);
        }

        private int ExpandersSort(Transform a, Transform b)
        {
            var expanderA = a.GetComponent<CorporationMembersTierScript>();
            var expanderB = b.GetComponent<CorporationMembersTierScript>();
            // Compares b with a to sort in descending order; for example, Tier 1000 comes before
            // 10, and 10 comes before 1.
            return expanderB.Tier.CompareTo(expanderA.Tier);
        }
    }
}
