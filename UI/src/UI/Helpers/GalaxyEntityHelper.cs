/*
 * Helps the UI work with galaxy entities. It fetches an entity from the client's galaxy cache or
 * hands the request to the loader, and it decides whether an attack may start. CanAttack shows a
 * popup and returns false when the target is shielded or the players' strengths don't match. If
 * the user's own planet is shielded and the target is a player, CanAttack opens a confirmation
 * dialog instead. On Yes, ShowShieldedAttackDialog goes on to an espionage flight, the rally
 * screen or the send-fleet screen, depending on the mission type.
 */
using SA.Shared.Logic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.UserLogic;
using Core;
using QUATELOR.Localization;
using QUATELOR.Deprecated.Dialogs;
using UI.NDialogs.DialogYesNo;
using System;
using UI.NScreens;

namespace UI.Helpers
{
	public static class GalaxyEntityHelper
	{
		/// <summary>
		/// On a cache hit the callback runs here at once; on a miss the same callback is passed on
		/// to GalaxyLoader.GetPlanetInfoCommand and is not invoked here.
		/// </summary>
		public static void GetGalaxyEntity(PlanetId entityId, Action<GalaxyEntity> callback)
		{
			GalaxyEntity entity = GameClient.Instance.UserGalaxy.GetEntity(entityId);
			if (entity != null)
			{
				callback.Invoke(entity);
				return;
			}

			GameClient.Instance.GalaxyLoader.GetPlanetInfoCommand(entityId, callback);
		}

		public static bool IsGalaxyEntityLoaded(PlanetId entityId)
		{
			GalaxyEntity entity = GameClient.Instance.UserGalaxy.GetEntity(entityId);
			return entity != null;
		}

		/// <summary>
		/// Returns true only when no blocking result applies and either the target is an NPC or the
		/// user's planet has no shield. Each false path opens a popup or a dialog.
		/// </summary>
		public static bool CanAttack(GalaxyEntity entity)
		{
			GalaxyEntity.Result canBeAttackedResult = entity.CanBeAttacked(GameClient.Instance.User);
			if (canBeAttackedResult == GalaxyEntity.Result.Shield)
			{
				// A shielded target that is not a GalaxyPlanet returns false without any popup.
				GalaxyPlanet targetPlanet = entity as GalaxyPlanet;
				if (targetPlanet != null)
				{
					string infoWindowString = targetPlanet.ShieldType == PlanetShieldType.Novice ? NLocaleSystem.GetString("MSG_AttackFail_NoviceShield") : NLocaleSystem.GetString("MSG_AttackFail_Shield");
					MainApplication.Instance.UIPopupSystem.CreateSystemInfoPopup(infoWindowString);
				}
				return false;
			}

			if(canBeAttackedResult == GalaxyEntity.Result.WeakUser)
			{
				// A WeakUser result (the target is too weak) shows the StrongUser message and a
				// StrongUser result shows the WeakUser message.
				MainApplication.Instance.UIPopupSystem.CreateSystemInfoPopup(NLocaleSystem.GetString("MSG_AttackFail_StrongUser"));
				return false;
			}			
			
			if(canBeAttackedResult == GalaxyEntity.Result.StrongUser)
			{
				MainApplication.Instance.UIPopupSystem.CreateSystemInfoPopup(NLocaleSystem.GetString("MSG_AttackFail_WeakUser"));
				return false;
			}

			// The cast requires the cached entity for the user's planet to be a GalaxyPlanet.
			GalaxyPlanet userPlanet = (GalaxyPlanet)GameClient.Instance.UserGalaxy.GetEntity(GameClient.Instance.PlanetProvider.UserPlanet.Id);
			// The dialog warns that the user's own shield will be dropped, so CanAttack returns
			// false and the dialog carries the attack on.
			if (entity.IsNpc == false && userPlanet.ShieldType != PlanetShieldType.None)
			{
				ShowShieldedAttackDialog(FlightMissionType.Attack, userPlanet.ShieldType, entity);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Only a Yes click acts; Cancel does nothing. The title and last dialog field are empty.
		/// </summary>
		public static void ShowShieldedAttackDialog(FlightMissionType missionType, PlanetShieldType shieldType, GalaxyEntity targetEntity)
		{
			MainApplication.Instance.DialogManager.Show(QUATELORDialogType.YesNo,
				new YesNoDialogParameters(String.Empty, NLocaleSystem.GetString(shieldType == PlanetShieldType.Novice ? "MSG_OnNoviceShieldDisable" : "MSG_OnShieldDisable"), NLocaleSystem.GetString("Common_OkBtn"), NLocaleSystem.GetString("Common_Cancel"), String.Empty),
				dialogResult =>
				{
					YesNoDialogResult dialogYesNoResult = (YesNoDialogResult)dialogResult;
					if (dialogYesNoResult.YesClicked == true)
					{
						// Espionage is sent straight from the user's planet. A rally requires the
						// target to be a GalaxyPlanet, and any other mission opens the send-fleet
						// screen with its type.
						if (missionType == FlightMissionType.GeneralEspionage)
						{
							GameClient.Instance.FlightsSender.SendEspionagePlainFlight(GameClient.Instance.PlanetProvider.UserPlanet.Id, targetEntity.Id);
						}
						else if (missionType == FlightMissionType.RallyAttack)
						{
							RallyHelper.ShowRallyScreen((GalaxyPlanet)targetEntity);
						}
						else
						{
							ShowUIScreen.ShowSendFleetScreen(targetEntity, missionType);
						}
					}
				}, null);
		}

	}
}
