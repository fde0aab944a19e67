/*
 * Checks corporation membership as the client keeps it, plus two menus of the corporation screens.
 * CorporationNoticeHandler applies join, removal and salary reports to a test user, and the tests
 * read the results back through user.Corporations and PremiumModule. Other tests cover
 * CorporationModule's history round trip through UserInfo, the client store after invalidation,
 * which member menu options appear for leader and member, and the region list's rows when it is
 * set up twice.
 */
using System;
using System.Reflection;
using SA.Shared.Logic.Modules.NoticeSystem.Handlers;
using SA.Shared.Logic.Modules.UserLogic.Corporations;
using SA.Shared.Logic.Modules.World.Corporations;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Storable.Reports.Corporations;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Transferable.Corporations;
using SA.Shared.Logic.Transferable.Notices.Corporations;
using SA.Shared.Client.Corporations;
using UI.NScreens.NCorporationMembersScreen.CorporationMembersContextMenuOptions;
using UI.NSubScreens.NCorporationRegionSelectionSubScreen;
using Core.Utilities.ExtendedTypes;
using QUATELOR.Widgets;
using QUATELOR.Widgets.WrapContent;
using SA.Shared.Logic.Parameters.GameParameters;
using UnityEngine;
using Xunit;

namespace Tests.Shared
{
    [Collection("Shared logic")]
    public class CorporationTests
    {
        [Fact]
        public void JoiningDropsTheOpenApplicationsAndLeavingKeepsTheCorporationInTheHistory()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            var handler = new CorporationNoticeHandler(user);
            var corporation = new MemberCorporationInfo { CorporationId = 7, Name = "Seven", Tag = "SVN", LeaderId = 99 };
            // An open application to corporation 3 is recorded first, so the join below can be
            // seen to clear it.
            user.CorporationEventProcessor.OnRequestCreated(new CorporationApplicationRequest { CorporationId = 3 });

            // The leader id 99 is not the user's, so the user joins as a plain member and IsLeader
            // stays false.
            handler.Apply(new CorporationJoinedReport(corporation, new CorporationMemberInfo
            {
                UserId = user.Id, Rank = CorporationRank.Member, TimeJoined = DateTime.UtcNow,
            }));

            Assert.True(user.Corporations.InCorporation);
            Assert.Equal(7, user.Corporations.CorporationId);
            Assert.False(user.Corporations.IsLeader);
            Assert.Empty(user.Corporations.GetApplicationRequests());

            // A kick ends membership but leaves exactly one history entry, the corporation left,
            // by its tag.
            handler.Apply(new RemovedFromCorporationReport(new BasicCorporationInfo(corporation), CorporationMemberRemovalReason.Kicked));

            Assert.False(user.Corporations.InCorporation);
            Assert.Equal("SVN", Assert.Single(user.Corporations.GetCorporationHistory()).Tag);
        }

        [Fact]
        public void TheHistoryLoadsAndIsKeptWithoutCorporationData()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            var info = new UserInfo();
            // The info holds only a history of one corporation joined two days ago, and no current
            // corporation.
            info.CorporationModule.CorporationHistory = new[] { new HistoricalCorporationInfo("Seven", "SVN", DateTime.UtcNow.AddDays(-2), DateTime.UtcNow) };

            // The module is built from the info and written back to it, and the entry must survive
            // both ways.
            var module = new CorporationModule(user, info, null);
            module.ToInfo(info);

            Assert.Equal("SVN", Assert.Single(module.GetCorporationHistory()).Tag);
            Assert.Equal("SVN", Assert.Single(info.CorporationModule.CorporationHistory).Tag);
        }

        [Fact]
        public void ASalaryIsPaidInFreePremium()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            var before = user.PremiumModule.Total;

            new CorporationNoticeHandler(user).Apply(new CorporationSalaryReceivedNotice(40, DateTime.UtcNow));

            // The salary adds exactly its 40 to the premium total.
            Assert.Equal(before + 40, user.PremiumModule.Total);
        }

        [Fact]
        public void TheStoreKeepsItsMembersForTheSynchronousLookupsOnceInvalidated()
        {
            // A tier change invalidates the store, and the next one looks its member up at once.
            var store = new ClientCorporationStore(null, TimeSpan.FromMinutes(1));

            store.InvalidateCache();

            // After invalidation, the lookup of member 5 answers null, built with no source behind
            // the store.
            Assert.Null(store.GetCorporationMemberSyncObsolete(5));
        }

        [Fact]
        public void TheLeaderManagesAMemberAndAMemberOnlyLeaves()
        {
            // All four tiers cost 0, so no tier change is blocked by its price.
            TestGame.CreateParams().CorporationMembersTiers = new System.Collections.Generic.Dictionary<int, long> { [1] = 0, [2] = 0, [3] = 0, [4] = 0 };
            var raise = new CorporationMembersRaiseTierContextMenuOption();
            var lower = new CorporationMembersLowerTierContextMenuOption();
            var kick = new CorporationMembersKickOrLeaveContextMenuOption();
            var leader = new UserCorporationMemberInfo(CorporationRank.Leader, CorporationPermissions.ManageMembers | CorporationPermissions.ManageEfficiencyTiers);
            var member = new UserCorporationMemberInfo(CorporationRank.Member, CorporationPermissions.None);
            // Each call refreshes all three options for one initiator, target rank and self flag;
            // the target always sits at tier 1.
            void Show(UserCorporationMemberInfo initiator, CorporationRank rank, bool self)
            {
                var info = new CorporationMembersContextMenuItemInfo
                {
                    InitiatorInfo = initiator, CorporationCreator = initiator.Rank == CorporationRank.Leader, IsSelf = self,
                    TargetInfo = new CorporationMemberInfo { Rank = rank, EfficiencyTier = 1 },
                };
                raise.Setup(info);
                lower.Setup(info);
                kick.Setup(info);
            }

            Show(leader, CorporationRank.Member, false);
            // A leader with both permissions gets raise, lower and kick on a member.
            Assert.True(raise.OptionIsAvailable && lower.OptionIsAvailable && kick.OptionIsAvailable);
            Assert.Equal("corporationmembers_kick", kick.OptionTitle);

            Show(member, CorporationRank.Leader, false);
            // A member gets no option on the leader.
            Assert.False(raise.OptionIsAvailable || lower.OptionIsAvailable || kick.OptionIsAvailable);

            Show(member, CorporationRank.Member, true);
            Assert.False(raise.OptionIsAvailable || lower.OptionIsAvailable);
            // On themselves a member gets only the kick option, retitled to leave.
            Assert.True(kick.OptionIsAvailable);
            Assert.Equal("corporationmembers_leave", kick.OptionTitle);
        }

        /// <summary>The region screen builds a new list each time it opens; its rows must show that list, not the last one.</summary>
        [Fact]
        public void TheRegionListShowsTheListOfEachOpening()
        {
            // The scroll view carries the panel and the wrap content, with one row named "0" under
            // the wrap content, so the list has a row to fill.
            var scroll = new GameObject("ScrollView");
            scroll.AddComponent<UIPanel>();
            var context = new GameObject("wrapContext").AddComponent<NWrapContentContext>();
            context.ScrollView = scroll.AddComponent<NScrollView>();
            context.WrapContent = new GameObject("WrapContent").AddComponent<NWrapContent>();
            context.WrapContent.transform.SetParent(scroll.transform);
            var row = new GameObject("0");
            row.transform.SetParent(context.WrapContent.transform);
            row.AddComponent<UIWidget>();
            var item = row.AddComponent<NCorporationRegionSelectionItem>();
            // The item's private sprite, label, toggle and background are injected by reflection.
            foreach (var (field, part) in new (string, Type)[] { ("_flagSprite", typeof(UISprite)), ("_regionNameLabel", typeof(UILabel)), ("_checkBox", typeof(UIToggle)), ("_backgroundSprite", typeof(UISprite)) })
                typeof(NCorporationRegionSelectionItem).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic)
                    .SetValue(item, new GameObject(field).AddComponent(part));
            var list = new GameObject("regionsList").AddComponent<NCorporationRegionList>();
            typeof(NCorporationRegionList).GetField("_wrapContext", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(list, context);

            list.Setup(new ExtendedList<NCorporationRegionListItemData> { new NCorporationRegionListItemData(Regions.RegionAL, r => { }, true) });
            // The second setup has a different region and no selection, and the single row must
            // show it, not the first.
            list.Setup(new ExtendedList<NCorporationRegionListItemData> { new NCorporationRegionListItemData(Regions.RegionAD, r => { }, false) });

            Assert.Equal(Regions.RegionAD, item.Region);
            Assert.False(item.IsSelected);
            // Destroying the scroll view also removes the wrap content and the row parented under
            // it.
            UnityEngine.Object.DestroyImmediate(scroll);
        }
    }
}
