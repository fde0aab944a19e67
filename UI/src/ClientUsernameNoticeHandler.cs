/*
 * Handles nickname notices on the client. A name change updates the local user name, refreshes the
 * user's galaxy planet and all map labels, runs the MainHelpShift logout and then login, and sends
 * a funnel statistic.
 */
using Client.Base;
using Core;
using Game.GlobalMode;
using QUATELOR;
using SA.Shared.Logic.Modules.NoticeSystem.Handlers;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Statistics.Events;
using SA.Shared.Logic.Transferable.Notices;
using TdEnums = SA.Shared.Logic.Statistics.Events.TdEnums;

public sealed class ClientUsernameNoticeHandler : UsernameNoticeHandler
{
	public ClientUsernameNoticeHandler(User user)
		: base(user) { }

	public override void Apply(ApplyNicknameTokenNotice notice) { base.Apply(notice); }

	public override void Apply(ChangeNicknameNotice notice)
	{
		base.Apply(notice);

		GameClientController client = GameClient.Instance;
		client.User.SetName(notice.NewName, false);

		// Assumes the user has a planet and that its galaxy entity is a GalaxyPlanet, because the
		// cast and the call fail otherwise.
		GalaxyPlanet plr = (GalaxyPlanet)client.UserGalaxy.GetEntity(client.User.Planets.Planet.Id);
		plr.UpdateTimeStamp();

		// Logout runs before Login, so the pair runs again after the name change.
		MainApplication.Instance.MainHelpShift.Logout();
		MainApplication.Instance.MainHelpShift.Login();

		MainApplication.Instance.GetGameMode<GlobalMapGameMode>().ModeController.LabelsVisibilityController.RefreshAllLabels();

		Core.Statistics.StatisticsHelper
			.SendFunnel(SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType.NicknameChange,
				TdEnums.ExitAppReason.Exit);
	}
}
