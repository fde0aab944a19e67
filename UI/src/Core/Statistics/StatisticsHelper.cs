/*
 * Turns game and UI actions into statistics events and posts them. Nearly every method follows the
 * same pattern: create a typed event with ClientStatistics.CreateEvent, fill in the fields the
 * action concerns, and hand it to ClientStatistics.PostEvent. SendEvent is the exception: it sends
 * a named event straight to the Facebook, Firebase and AppsFlyer SDKs. The settings-screen methods
 * pass ScreenType.PlayerSettings through ScreenToWindowConverter to tag the window. The only
 * static state is two read-only lookup tables used by SendRealBuy. Some values are read from
 * singletons such as MainApplication.Instance, GameClient.Instance, SharedTimers.Instance and
 * SharedTime.Instance.
 */
using Core.SocialNetworks;
using Core.Storage;
using QUATELOR.Screens;
using SA.Shared.Logic.Modules;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Stat;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Statistics.Events;
using SA.Shared.Logic.Statistics.Events.Abstract;
using SA.Shared.Logic.Statistics.Events.PdEnums;
using SA.Shared.Logic.Statistics.Events.TdEnums;
using System;
using System.Collections.Generic;
using SA.Common;
using SA.Common.SharedProviders;
using SA.Common.Versioning;
using Core.Analytics;
using Facebook.Unity;
using Firebase.Analytics;
using UnityEngine;
using Application = UnityEngine.Application;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;

namespace Core.Statistics
{
	public static class StatisticsHelper
	{
		/// <summary>
		/// Maps an application identifier to the sub-environment tag placed on purchase events.
		/// Keys must be lowercase, because SendRealBuy lowercases the identifier before looking it
		/// up.
		/// </summary>
		private static Dictionary<string, string> _subenvs = new Dictionary<string, string>
	    {
	        {"ru.peltelix.mmorts", "ru"},
	        {"ru.peltelix.mmostrategy", "ww"},
	    };
		/// <summary>
		/// Maps an application identifier to the store fee fraction that SendRealBuy subtracts from
		/// revenue to get profit. Keys are lowercase, matching the lookup.
		/// </summary>
		private static Dictionary<string, decimal> _fees = new Dictionary<string, decimal>
	    {
	        {"ru.peltelix.mmorts", 0.3m},
	        {"ru.peltelix.mmostrategy", 0.3m},
	    };

		/// <summary>
		/// Posts one funnel step with a count of 1. The delay is read from the shared
		/// "PreloaderAndHardTutorial" timer. An Unknown step returns early and posts nothing.
		/// </summary>
		public static void SendFunnel(FunnelDataType funnelDataType, ExitAppReason exitReason = ExitAppReason.None)
		{
			if (funnelDataType == FunnelDataType.Unknown)
				return;

			var funnelStatistics = ClientStatistics.CreateEvent<FunnelData>();

			funnelStatistics.Reason = FunnelDataTypeUtility.GetString(funnelDataType);
			funnelStatistics.Value = 1;
			funnelStatistics.TryNumber = 0;
			// Negative timer spans are clamped to 0, so the later uint cast never sees a negative
			// value.
			double delayTimeMs = Math.Max(0,
				SharedTimers.Instance.GetTimerSpan("PreloaderAndHardTutorial").TotalMilliseconds);
			const uint uintMaxValue = uint.MaxValue;
			// Starts at uint.MaxValue so that spans too large for a uint are saturated instead of
			// wrapped. The cast below truncates: a span of 1500.7 ms becomes 1500.
			uint delayTimeMsAsUint = uintMaxValue;
			if (delayTimeMs < uintMaxValue)
			{
				delayTimeMsAsUint = (uint)delayTimeMs;
			}

			funnelStatistics.DelayMs = delayTimeMsAsUint;
			funnelStatistics.ExitAppReason = exitReason;

			ClientStatistics.PostEvent(funnelStatistics);
		}

		public static void SendResponseTimeout(string commandName, uint delayMs)
		{
			var responseTimeoutEvent = ClientStatistics.CreateEvent<ResponseTimeoutEvent>();
			responseTimeoutEvent.CommandName = commandName;
			responseTimeoutEvent.DelayMs = delayMs;
			ClientStatistics.PostEvent(responseTimeoutEvent);
		}

		/// <summary>
		/// Records a real-money purchase. Revenue is the full price and profit is the price after
		/// the fee for this application identifier. With price 10 and fee 0.3, profit is (1 - 0.3)
		/// * 10 = 7.0.
		/// </summary>
		public static void SendRealBuy(User user, string itemId, decimal price, string currency)
		{
			var name = Application.identifier.ToLower();
			decimal fee = 0.0m;
			// If the identifier is not in the table, TryGetValue sets fee to 0, so profit equals
			// price.
			_fees.TryGetValue(name, out fee);
			string subenv = string.Empty;
			// If the identifier is not in the table, TryGetValue overwrites the string.Empty
			// initial value with null.
			_subenvs.TryGetValue(name, out subenv);

			var ev = ClientStatistics.CreateEvent<RealBuy>();
			ev.Item = StringEnum.Create<ItemNameType>(itemId);
			ev.Amount = 1;
			ev.Profit = (1 - fee) * price;
			ev.SubEnv = subenv;
			ev.Revenue = price;
			ev.Provider = Provider.Purchase;
			ev.Paynum = (uint)user.PayCount;
			ev.CurrencyCode = StringEnum.Create<CurrencyCode>(currency);

			ClientStatistics.PostEvent(ev);
		}

		/// <summary>
		/// Reports that a screen was shown. The float show time is cast to uint, which drops the
		/// fraction: 2.9 becomes 2.
		/// </summary>
		public static void SendUiAction(ScreenType screenType, float showTime)
		{
			var ev = ClientStatistics.CreateEvent<UiAction>();
			ev.Window = ScreenToWindowConverter(screenType);
			ev.UserActionDelay = (uint)showTime;
			ClientStatistics.PostEvent(ev);
		}

		/// <summary>
		/// Only the button field is set. Every other UiAction field keeps whatever CreateEvent gave
		/// it.
		/// </summary>
		public static void SendUiAction(Button button)
		{
			var ev = ClientStatistics.CreateEvent<UiAction>();
			ev.Button = button;
			ClientStatistics.PostEvent(ev);
		}

		public static void SendVisibleClientError(string errorType, string errorName)
		{
			var ev = ClientStatistics.CreateEvent<ClientErrorEvent>();
			ev.ErrorType = StringEnum.Create<ErrorType>(errorType);
			ev.ErrorName = StringEnum.Create<ErrorName>(errorName);
			ClientStatistics.PostEvent(ev);
		}

		/// <summary>
		/// Reports a zoom change: the zoom level before and after, and how many seconds were spent
		/// at the previous level.
		/// </summary>
		public static void SendUiAction(ushort previousZoomLvl, ushort finalZoomLvl, uint previousZoomSec)
		{
			var ev = ClientStatistics.CreateEvent<UiAction>();
			ev.PreviousZoomLvl = previousZoomLvl;
			ev.FinalZoomLvl = finalZoomLvl;
			ev.PreviousZoomSec = previousZoomSec;
			ClientStatistics.PostEvent(ev);
		}

		public static void SendBannerPressed(string bannerName)
		{
			UiAction ev = ClientStatistics.CreateEvent<UiAction>();
			ev.Banner = StringEnum.Create<BannerId>(bannerName);
			ClientStatistics.PostEvent(ev);
		}

		/// <summary>
		/// Translates UI screen types into statistics window values. Several screens share a
		/// window: BoostCategories and Boosts both map to Boosts, and QuestsV2 maps to Quests. Any
		/// screen type not listed falls through to Window.None.
		/// </summary>
		private static Window ScreenToWindowConverter(ScreenType screenType)
		{
			switch (screenType)
			{
				case ScreenType.CorporationMain:
					return Window.CorporationMain;
				case ScreenType.Base:
					return Window.Base;
				case ScreenType.Building:
					return Window.Building;
				case ScreenType.Technology:
					return Window.Technology;
				case ScreenType.Technologies:
					return Window.Technologies;
				case ScreenType.Messenger:
					return Window.Messenger;
				case ScreenType.FleetConstruction:
					return Window.FleetConstruction;
				case ScreenType.Shop:
					return Window.Shop;
				case ScreenType.BoostCategories:
					return Window.Boosts;
				case ScreenType.Boosts:
					return Window.Boosts;
				case ScreenType.HyperBunker:
					return Window.HyperBunker;
				case ScreenType.Quest:
					return Window.Quest;
				case ScreenType.Quests:
					return Window.Quests;
				case ScreenType.FleetSend:
					return Window.FleetSend;
				case ScreenType.Twc:
					return Window.Twc;
				case ScreenType.GlobalMap:
					return Window.GlobalMap;
				case ScreenType.PlanetRegister:
					return Window.PlanetRegister;
				case ScreenType.Report:
					return Window.Report;
				case ScreenType.StarGate:
					return Window.StarGate;
				case ScreenType.Mcc:
					return Window.Mcc;
				case ScreenType.SpeedupContext:
					return Window.SpeedupContext;
				case ScreenType.ResourcesContext:
					return Window.ResourcesContext;
				case ScreenType.Events:
					return Window.Events;
				case ScreenType.Login:
					return Window.Login;
				case ScreenType.Cheats:
					return Window.Cheats;
				case ScreenType.PromoAction:
					return Window.PromoAction;
				case ScreenType.CorporationLobby:
					return Window.CorporationLobby;
				case ScreenType.CorporationCreation:
					return Window.CorporationCreation;
				case ScreenType.CorporationFlagSelection:
					return Window.CorporationFlagSelection;
				case ScreenType.CorporationSelection:
					return Window.CorporationSelection;
				case ScreenType.RecommendedCorporations:
					return Window.RecommendedCorporations;
				case ScreenType.CorporationMembers:
					return Window.CorporationMembers;
				case ScreenType.CorporationMemberManagement:
					return Window.CorporationMemberManagement;
				case ScreenType.CorporationBattles:
					return Window.CorporationBattles;
				case ScreenType.League:
					return Window.League;
				case ScreenType.Subsequents:
					return Window.Subsequents;
				case ScreenType.UnitInfo:
					return Window.UnitInfo;
				case ScreenType.NicknameChange:
					return Window.NicknameChange;
				case ScreenType.CorporationRegionSelection:
					return Window.CorporationRegionSelection;
				case ScreenType.CorporationPowerSelection:
					return Window.CorporationPowerSelection;
				case ScreenType.CorporationNewsEdit:
					return Window.CorporationNewsEdit;
				case ScreenType.EventRules:
					return Window.EventRules;
				case ScreenType.EventCorpRatings:
					return Window.EventCorpRatings;
				case ScreenType.PlayerSettings:
					return Window.PlayerSettings;
				case ScreenType.ChatModeration:
					return Window.ChatModeration;
				case ScreenType.ShareLink:
					return Window.ShareLink;
				case ScreenType.TwcCurrentRepair:
					return Window.TwcCurrentRepair;
				case ScreenType.TwcPartialWarp:
					return Window.TwcPartialWarp;
				case ScreenType.TwcWarpLost:
					return Window.TwcWarpLost;
				case ScreenType.EspionageInfo:
					return Window.EspionageInfo;
				case ScreenType.LeagueReward:
					return Window.LeagueReward;
				case ScreenType.LeagueGetReward:
					return Window.LeagueGetReward;
				case ScreenType.RewardCenter:
					return Window.RewardCenter;
				case ScreenType.PromoReward:
					return Window.PromoReward;
				case ScreenType.Rally:
					return Window.Rally;
				case ScreenType.RallyList:
					return Window.RallyList;
				case ScreenType.Reports:
					return Window.Reports;
				case ScreenType.QuestsV2:
					return Window.Quests;
			}

			return Window.None;
		}

		/// <summary>
		/// Posts a snapshot of the player's settings, built from preferences, social bindings and
		/// push options. Returns without posting if preferences are not available yet. Each on/off
		/// option is encoded as a byte, 1 or 0.
		/// </summary>
		public static void SendSettingsScreenClosed()
		{
			var pref = MainApplication.Instance.Preferences;
			if (pref == null)
				return;

			var ev = ClientStatistics.CreateEvent<SettingsAction>();

			ev.LanguageChange = StringEnum.Create<LanguageChange>(pref.Language);
			ev.SettingsMusic = (byte)(pref.MusicEnabled ? 1 : 0);
			ev.SettingsSounds = (byte)(pref.SoundEnabled ? 1 : 0);
			ev.SettingsSafeBatteryMode = (byte)(pref.BatterySaving ? 1 : 0);
			ev.SettingsUserpicSet = !string.IsNullOrEmpty(pref.AvatarUrl) ? (byte)1 : (byte)0;

			var fbAuth = MainApplication.Instance.MainSocialNetworks.GetNetwork(AuthenticationType.FB);
			// A network counts as bound only when it exists, has initialised and is logged in. If
			// any of the three is false, the field gets 0.
			ev.SettingsBindFacebook = (byte)(fbAuth != null && fbAuth.Inited && fbAuth.LoggedIn ? 1 : 0);

			var gcAuth = MainApplication.Instance.MainSocialNetworks.GetNetwork(AuthenticationType.GC);
			ev.SettingsBindGamecenter = (byte)(gcAuth != null && gcAuth.Inited && gcAuth.LoggedIn ? 1 : 0);

			var pushSettings = GameClient.Instance.User.PushSettings;
			// Without push settings the push fields are not assigned, so they keep their
			// CreateEvent values and the event is still posted.
			if (pushSettings != null)
			{
				var pushes = pushSettings.AllowedPushes;
				ev.PushSettingsPowerRange = (uint)pushSettings.MinEnemyPower;
				ev.PushSettingsAttack = (byte) (pushes.HasFlag(PushTypes.Attack) ? 1 : 0);
				ev.PushSettingsCorporation = (byte)(pushes.HasFlag(PushTypes.Corporation) ? 1 : 0);
				ev.PushSettingsEspionage = (byte) (pushes.HasFlag(PushTypes.Espionage) ? 1 : 0);
				ev.PushSettingsEvents = (byte) (pushes.HasFlag(PushTypes.DailyEvents) ? 1 : 0);
				ev.PushSettingsFleetReturn = (byte) (pushes.HasFlag(PushTypes.FleetReturned) ? 1 : 0);
				// Some push flags are reported under other names: Twc becomes FleetRepair and
				// Buffs becomes Shield, the same mapping that SendUiAction(PushTypes, bool) uses.
				ev.PushSettingsFleetRepair = (byte) (pushes.HasFlag(PushTypes.Twc) ? 1 : 0);
				ev.PushSettingsShield = (byte) (pushes.HasFlag(PushTypes.Buffs) ? 1 : 0);
				ev.PushSettingsPlanetProgerss = (byte) (pushes.HasFlag(PushTypes.PlanetImprovement) ? 1 : 0);
			}

			ClientStatistics.PostEvent(ev);
		}

		/// <summary>
		/// Records a tap on the Facebook link in player settings. SendVkGroup below does the same
		/// for the VK link.
		/// </summary>
		public static void SendFbGroup()
		{
			var ev = ClientStatistics.CreateEvent<UiAction>();
			ev.Window = ScreenToWindowConverter(ScreenType.PlayerSettings);
			ev.SettingsChange = SettingsChange.FbLinkTap;
			ClientStatistics.PostEvent(ev);
		}

		public static void SendVkGroup()
		{
			var ev = ClientStatistics.CreateEvent<UiAction>();
			ev.Window = ScreenToWindowConverter(ScreenType.PlayerSettings);
			ev.SettingsChange = SettingsChange.VkLinkTap;
			ClientStatistics.PostEvent(ev);
		}

		/// <summary>
		/// SendSoundSet, SendMusicSet, SendSafeBatterySet and SendUserPicSet all follow this
		/// pattern. Each posts a PlayerSettings UiAction with the new on/off state and its own
		/// SettingsChange value.
		/// </summary>
		public static void SendSoundSet(bool set)
		{
			var ev = ClientStatistics.CreateEvent<UiAction>();
			ev.Window = ScreenToWindowConverter(ScreenType.PlayerSettings);
			ev.NewStatus = set ? NewStatus.On : NewStatus.Off;
			ev.SettingsChange = SettingsChange.SoundsChange;
			ClientStatistics.PostEvent(ev);
		}

		public static void SendMusicSet(bool set)
		{
			var ev = ClientStatistics.CreateEvent<UiAction>();
			ev.Window = ScreenToWindowConverter(ScreenType.PlayerSettings);
			ev.NewStatus = set ? NewStatus.On : NewStatus.Off;
			ev.SettingsChange = SettingsChange.MusicChange;
			ClientStatistics.PostEvent(ev);
		}

		/// <summary>
		/// A power of 0 or less is reported as Off; a positive power is reported as On with that
		/// threshold. The long is cast to uint for AttackNotificationPower.
		/// </summary>
		public static void SendMinPowerSet(long power)
		{
			var ev = ClientStatistics.CreateEvent<UiAction>();
			ev.Window = ScreenToWindowConverter(ScreenType.PlayerSettings);
			ev.NewStatus = power > 0 ? NewStatus.On : NewStatus.Off;
			ev.PushSettingsChange = PushSettingsChange.PowerRange;
			ev.AttackNotificationPower = (uint)power;
			ClientStatistics.PostEvent(ev);
		}

		/// <summary>
		/// The language string becomes a LanguageChange string enum. No NewStatus is set on this
		/// event.
		/// </summary>
		public static void SendLanguageSet(string lang)
		{
			var ev = ClientStatistics.CreateEvent<UiAction>();
			ev.Window = ScreenToWindowConverter(ScreenType.PlayerSettings);
			ev.LanguageChange = StringEnum.Create<LanguageChange>(lang);
			ClientStatistics.PostEvent(ev);
		}

		public static void SendChatRegionSet(GameParameters.Regions region)
		{
		}

		public static void SendSafeBatterySet(bool set)
		{
			var ev = ClientStatistics.CreateEvent<UiAction>();
			ev.Window = ScreenToWindowConverter(ScreenType.PlayerSettings);
			ev.NewStatus = set ? NewStatus.On : NewStatus.Off;
			ev.SettingsChange = SettingsChange.SafeBatteryMode;
			ClientStatistics.PostEvent(ev);
		}

		public static void SendUserPicSet(bool set)
		{
			var ev = ClientStatistics.CreateEvent<UiAction>();
			ev.Window = ScreenToWindowConverter(ScreenType.PlayerSettings);
			ev.NewStatus = set ? NewStatus.On : NewStatus.Off;
			ev.SettingsChange = SettingsChange.UserpicChange;
			ClientStatistics.PostEvent(ev);
		}

		/// <summary>
		/// The general form of the settings toggles above. The caller supplies which SettingsChange
		/// it was.
		/// </summary>
		public static void SendSettingsChanged(SettingsChange type, bool set)
		{
			var ev = ClientStatistics.CreateEvent<UiAction>();
			ev.Window = ScreenToWindowConverter(ScreenType.PlayerSettings);
			ev.NewStatus = set ? NewStatus.On : NewStatus.Off;
			ev.SettingsChange = type;
			ClientStatistics.PostEvent(ev);
		}

		/// <summary>
		/// Records binding or unbinding a social account from settings. Only FB and GC map to a
		/// SettingsChange. For any other authentication type the event is still posted, but
		/// SettingsChange is not set.
		/// </summary>
		public static void SendUiAction(AuthenticationType authType, bool login)
		{
			var ev = ClientStatistics.CreateEvent<UiAction>();
			ev.Window = ScreenToWindowConverter(ScreenType.PlayerSettings);
			ev.NewStatus = login ? NewStatus.On : NewStatus.Off;
			switch (authType)
			{
				case AuthenticationType.FB:
					ev.SettingsChange = SettingsChange.BindFacebook;
					break;
				case AuthenticationType.GC:
					ev.SettingsChange = SettingsChange.BindGamecenter;
					break;
			}
			ClientStatistics.PostEvent(ev);
		}

		/// <summary>
		/// Records a single push-notification toggle. Only the eight single flags listed map to a
		/// PushSettingsChange. A combined flags value, or any other value, matches no case, and the
		/// event is posted without that field.
		/// </summary>
		public static void SendUiAction(PushTypes pushType, bool set)
		{
			var ev = ClientStatistics.CreateEvent<UiAction>();
			ev.Window = ScreenToWindowConverter(ScreenType.PlayerSettings);
			ev.NewStatus = set ? NewStatus.On : NewStatus.Off;
			switch (pushType)
			{
				case PushTypes.Attack:
					ev.PushSettingsChange = PushSettingsChange.Attack;
					break;
				case PushTypes.Espionage:
					ev.PushSettingsChange = PushSettingsChange.Espionage;
					break;
				case PushTypes.Corporation:
					ev.PushSettingsChange = PushSettingsChange.Corporation;
					break;
				case PushTypes.DailyEvents:
					ev.PushSettingsChange = PushSettingsChange.Events;
					break;
				case PushTypes.Buffs:
					ev.PushSettingsChange = PushSettingsChange.Shield;
					break;
				case PushTypes.PlanetImprovement:
					ev.PushSettingsChange = PushSettingsChange.PlanetProgress;
					break;
				case PushTypes.FleetReturned:
					ev.PushSettingsChange = PushSettingsChange.FleetReturn;
					break;
				case PushTypes.Twc:
					ev.PushSettingsChange = PushSettingsChange.FleetRepair;
					break;
			}
			ClientStatistics.PostEvent(ev);
		}


		/// <summary>
		/// The three offer methods each set a different tap counter to 1, copy the promo details
		/// through FillOfferActionEvent, then post the event.
		/// </summary>
		public static void SendOfferWidgetClick(UserPromo prom)
		{
			var action = ClientStatistics.CreateEvent<OfferUiAction>();
			action.WidgetTap = 1;
			FillOfferActionEvent(action, prom);
			ClientStatistics.PostEvent(action);
		}

		public static void SendOfferBuyClick(UserPromo prom)
		{
			var action = ClientStatistics.CreateEvent<OfferUiAction>();
			action.BuyTap = 1;
			FillOfferActionEvent(action, prom);
			ClientStatistics.PostEvent(action);
		}

		public static void SendOfferDescriptionClick(UserPromo promo)
		{
			var action = ClientStatistics.CreateEvent<OfferUiAction>();
			action.InfoTap = 1;
			FillOfferActionEvent(action, promo);
			ClientStatistics.PostEvent(action);
		}

		/// <summary>
		/// Unlike the other methods, this posts an event the caller already built. It does not
		/// create one here.
		/// </summary>
		public static void SendRateUsWindowAction(RateUsWindowAction action)
		{
			ClientStatistics.PostEvent(action);
		}

		/// <summary>
		/// Reports a client milestone straight to the Facebook, Firebase and AppsFlyer SDKs,
		/// bypassing ClientStatistics. The event and parameter names are lowercased enum names.
		/// Some values are filtered out before anything is sent or logged.
		/// </summary>
		public static void SendEvent(StatisticsClientEvent evt, StatisticsClientEventParam param, int value = 0)
		{
			var type = evt.ToString().ToLower();
			var key = param.ToString().ToLower();
			// Facebook gets the value as an object. AppsFlyer gets it as a string. These two
			// dictionaries are built separately so that the Tutorial case can change them both.
			var fbParam = new Dictionary<string, object>
			{
				{key, value}
			};
			var dataParameter = new Dictionary<string, string>
			{
				{key, value.ToString()}
			};

			var needSkip = false;

			switch (evt)
			{
				// Only session counts 3, 5 and 10 get through. A value of 4, for example, is
				// skipped.
				case StatisticsClientEvent.Session:
					needSkip = value != 3 && value != 5 && value != 10;
					break;
				case StatisticsClientEvent.Day:
					// Day events below 24 are skipped. A value of 30 is sent.
					needSkip = value < 24;
					break;
				// Mcc events are never skipped and keep their value.
				case StatisticsClientEvent.Mcc:
					break;
				// Tutorial events always report 1 to Facebook and AppsFlyer, whatever value was
				// passed. The log line and Firebase still get the original value.
				case StatisticsClientEvent.Tutorial:
					fbParam[key] = 1;
					dataParameter[key] = "1";
					break;
				default:
					// Any event type without a case here throws, so adding a new
					// StatisticsClientEvent needs a matching case.
					throw new ArgumentOutOfRangeException("evt", evt, null);
			}

			// Skipped events return before the log line, so they leave no trace in the console
			// either.
			if (needSkip)
				return;
			
			Debug.LogWarning(
				string.Format(
					"<color=orange><b>[STATISTICS]</b></color> Send event: <color=yellow>{0} is {1} with {2}</color>", type,
					key, value));

			// The Facebook call is skipped until the SDK reports it is initialised. Firebase and
			// AppsFlyer are called without this check.
			if (FB.IsInitialized)
			{
				FB.LogAppEvent(type, value, fbParam);
			}

			FirebaseAnalytics.LogEvent(type, key, value);
			
			AppsFlyer.trackRichEvent(type, dataParameter);
		}

		/// <summary>
		/// Copies promo details into an offer event. A null promo leaves the event with only the
		/// tap counter set by the caller.
		/// </summary>
		static void FillOfferActionEvent(OfferUiAction action, UserPromo promo)
		{
			if (promo == null)
				return;

			action.OfferId = StringEnum.Create<OfferId>(promo.PromoItemId);
			action.OfferTimeSec = promo.PromoDurationS;
			// Credits are cast to ushort, and the overall total is the sum of the two values after
			// casting. For 100 credits and 20 bonus credits, the total is 120.
			action.CreditsRaw = (ushort)promo.Credits;
			action.CreditsBonus = (ushort)promo.BonusCredits;
			action.CreditsOverall = (ushort)(action.CreditsRaw + action.CreditsBonus);
			// Seconds left until the promo expires, measured against the shared game time instead
			// of the device clock.
			var left = promo.ExpireDate.Subtract(SharedTime.Instance.Now).TotalSeconds;
			// The time left is set only when it is positive and fits in a uint. Expired promos
			// keep the field's default value.
			if (left > 0 && left <= uint.MaxValue)
				action.OfferTimeLeftSec = (uint)left;
			// The user's promo count is reported as a byte, giving how many offers exist alongside
			// this one.
			action.OfferConcurrent = (byte)GameClient.Instance.User.PromoModule.Count;
			action.OfferProfit = promo.Profit;
		}
	}
}
