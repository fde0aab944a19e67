/*
 * Checks two account-level jobs against the shared logic. First, a command wrapped in an
 * ExecuteCommand message survives a MessagePack round trip with its concrete type intact. Second,
 * on the production environment a cheat command is refused until the user holds the UseCheats
 * right. The second test sets the environment on the game parameters before the user is built.
 */
using SA.Common.Versioning;
using SA.Shared;
using SA.Shared.Logic.Commands.Cheats;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.SharedLogic.Commands;
using SA.Shared.Protocol;
using Xunit;

namespace Tests.Shared
{
    [Collection("Shared logic")]
    public class AccountJobsTests
    {
        [Fact]
        public void TheCommunityVisitCrossesTheWireAsACommand()
        {
            // The protocol is initialised before serialising, and the round trip below relies on
            // it to bring the command back as MarkFaceBookGroupAsVisitedCmd.
            SharedProtocol.Init();
            var bytes = new ClientToGameProtocol.ExecuteCommand { Command = new MarkFaceBookGroupAsVisitedCmd() }.MessagePackSerialize();

            Assert.IsType<MarkFaceBookGroupAsVisitedCmd>(bytes.MessagePackDeserialize<ClientToGameProtocol.ExecuteCommand>().Command);
        }

        [Fact]
        public void OnProdACheatNeedsTheRightToUseCheats()
        {
            // The environment is set on the parameters that CreateParams returns before the user
            // is created, so the user runs under production rules.
            TestGame.CreateParams().Environment = EnvironmentType.Prod;
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);

            // Without the right, the cheat throws a SharedException instead of returning a failed
            // result, and the admin flag stays unset.
            var refused = Assert.Throws<SharedException>(() => user.Run(new Cheat_SwitchAdminStatus(true)));
            Assert.Equal(ErrorCode.UnableToUseCheats, refused.Code);
            Assert.False(user.Admin);

            // BanUsers is set alongside UseCheats, and the cheat goes through as long as UseCheats
            // is among the flags.
            user.Rights = UserRights.BanUsers | UserRights.UseCheats;
            Assert.True(user.Run(new Cheat_SwitchAdminStatus(true)).Success);
            Assert.True(user.Admin);
        }
    }
}
