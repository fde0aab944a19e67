using System;
using SA.Shared.Logic.Modules.NoticeSystem.Handlers;
using SA.Shared.Logic.Modules.World.Corporations;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Storable.Reports.Corporations;
using SA.Shared.Logic.Transferable.Corporations;
using SA.Shared.Logic.Transferable.Notices.Corporations;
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
            user.CorporationEventProcessor.OnRequestCreated(new CorporationApplicationRequest { CorporationId = 3 });

            handler.Apply(new CorporationJoinedReport(corporation, new CorporationMemberInfo
            {
                UserId = user.Id, Rank = CorporationRank.Member, TimeJoined = DateTime.UtcNow,
            }));

            Assert.True(user.Corporations.InCorporation);
            Assert.Equal(7, user.Corporations.CorporationId);
            Assert.False(user.Corporations.IsLeader);
            Assert.Empty(user.Corporations.GetApplicationRequests());

            handler.Apply(new RemovedFromCorporationReport(new BasicCorporationInfo(corporation), CorporationMemberRemovalReason.Kicked));

            Assert.False(user.Corporations.InCorporation);
            Assert.Equal("SVN", Assert.Single(user.Corporations.GetCorporationHistory()).Tag);
        }

        [Fact]
        public void ASalaryIsPaidInFreePremium()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            var before = user.PremiumModule.Total;

            new CorporationNoticeHandler(user).Apply(new CorporationSalaryReceivedNotice(40, DateTime.UtcNow));

            Assert.Equal(before + 40, user.PremiumModule.Total);
        }
    }
}
