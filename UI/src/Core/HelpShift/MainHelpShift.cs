/*
 * Wraps the Helpshift support SDK for the game: Init decides once whether support is active,
 * installs the SDK and logs the player in, and every later public call returns early while Status
 * is false. Update polls the unread-message count on two timers, and the count lands in a cached
 * property whose setter raises OnNotificationsCountChanged only when the value changes. The Show
 * methods open FAQ, single-article, conversation or combined-form screens, each passing player
 * metadata such as power, user id, realm, device and version. Init has to run before anything
 * else, since _support is assigned only there.
 */
using Core.ErrorHandling;
using Core.Utilities;
using Helpshift;
using SA.Shared.Logic.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Core.HelpShift
{
	public class MainHelpShift : MonoBehaviour
	{
		/// <summary>
		/// Raised from the CachedNotificationsCount setter when the count changes; Uninit drops
		/// every subscriber.
		/// </summary>
		public event Action OnNotificationsCountChanged;

		/// <summary>
		/// False in the editor or when the HelpShift settings are disabled, and false until Init
		/// runs.
		/// </summary>
		public bool Status { get; private set; }
		private HelpshiftSdk _support;
		
		/// <summary>
		/// Seconds between synchronous unread-count requests; ShowConversation shortens it to 30.
		/// </summary>
		private float _notificationsUpdatePeriodS = 45;
		private float _notificationsUpdateAsyncPeriodS = 60;
		/// <summary>
		/// Both accumulators keep counting in Update even while Status is false; only the request
		/// is skipped.
		/// </summary>
		private float _notificationsUpdateS = 0;
		private float _notificationsAsyncUpdateS = 0;
		private int _cachedNotificationsCount = 0;
		
		public void Init()
		{
			var config = MainApplication.Instance.ApplicationSettings.HelpShift;
			
			Status = !Application.isEditor && config.Enabled;
			Debug.Log("HelpShift active: " + Status);
			if(!Status)
				return;

			_support = HelpshiftSdk.getInstance();
			var installConfig = new Dictionary<string, object>
			{
				{"enableDialogUIForTablets", "yes"}
			};

			_support.install(config.ApiKey, config.AppDomain, config.AppId, installConfig);
			// Login ends by requesting the unread count, so Init leaves a fresh poll in flight.
			Login();
		}

		public void Uninit()
		{
			OnNotificationsCountChanged = null;
		}
		
		public void Login()
		{
			if(!Status)
				return;
			
			// Without a GameClient the display name falls back to "Device-" plus the device
			// identifier.
			_support.login(
				MainApplication.Instance.ConnectionInfos.ReceivedUserId.ToString(),
				GameClient.Instance != null ? GameClient.Instance.User.Name : ("Device-" + MainApplication.Instance.SystemInfoProvider.DeviceIdentifier),
				string.Empty
			);
			GetNotificationsCount();
		}

		public void Logout()
		{
			if(!Status)
				return;
			
			_support.logout();
		}
		
		protected void Update()
		{
			_notificationsUpdateS += Time.deltaTime;
			_notificationsAsyncUpdateS += Time.deltaTime;

			// Each timer resets to 0 once it passes its period, so with the defaults a sync
			// request goes out about every 45 s and an async one about every 60 s.
			if(_notificationsUpdateS > _notificationsUpdatePeriodS)
			{
				_notificationsUpdateS = 0;
				if(Status)
					_support.requestUnreadMessagesCount(false);
			}

			if(_notificationsAsyncUpdateS > _notificationsUpdateAsyncPeriodS)
			{
				_notificationsAsyncUpdateS = 0;
				if(Status)
					_support.requestUnreadMessagesCount(true);
			}
		}

		public void ShowFaq()
		{
			if(!Status)
				return;
			
			var meta = GetMeta();
			_support.showFAQsWithMeta(meta);
		}
		
		/// <summary>
		/// Builds the conversation-flow entry used by ShowFaq and ShowFaqArticle: a type and title,
		/// the player metadata under "hs-custom-metadata", and an empty "config" map; power is 0
		/// and donated is false when there is no user.
		/// </summary>
		private Dictionary<string,object> GetMeta()
		{
			var data = new Dictionary<string, object>
			{
				{ "type", "conversationFlow" },
				{ "title", "Chat with Support Team (ask a question or report a bug here please)" }
			};

			var config = new Dictionary<string, object>
			{
				{ "power", (GameClient.Instance != null && GameClient.Instance.User != null ? GameClient.Instance.User.AllUnitsPower : 0L) },
				{ "userId", MainApplication.Instance.ConnectionInfos.ReceivedUserId.ToString() },
				{ "realm", MainApplication.Instance.ConnectionInfos.RealmId },
				{ "os", SystemInfo.operatingSystem },
				{ "device", SystemInfo.deviceName + ":" + SystemInfo.deviceModel + ":" + SystemInfo.deviceType },
				{ "donated", GameClient.Instance != null && GameClient.Instance.User != null ? GameClient.Instance.User.Donated : false },
				{ "version", Application.version }
			};
			data.Add("hs-custom-metadata", config);
			
			var emptyConfig = new Dictionary<string, object>();
			data.Add("config", emptyConfig);

			return data;
		}
		
		
		public void ShowFaqArticle(string sectionId)
		{
			if(!Status)
				return;

			var meta = GetMeta();

			_support.showSingleFAQWithMeta(sectionId, meta);
		}

		protected int CachedNotificationsCount
		{
			get { return _cachedNotificationsCount; }
			set
			{
				// Comparing against the previous value keeps a repeated identical count from
				// firing the event again.
				var prev = _cachedNotificationsCount;
				_cachedNotificationsCount = value;

				if(prev != _cachedNotificationsCount)
					OnNotificationsCountChanged.NullCheckInvoke();
			}
		}
		
		/// <summary>
		/// Stores an externally supplied count; a count equal to the cached one raises nothing.
		/// </summary>
		public void didReceiveUnreadMessagesCount(int count)
		{
			CachedNotificationsCount = count;
		}

		public int GetCachedNotificationsCount()
		{
			return CachedNotificationsCount;
		}

		public void EmulatePendingNotifications()
		{
			// Picks 1 to 3, since the int upper bound is exclusive; the extra invoke means
			// listeners get two calls when the value changed and one when it did not.
			CachedNotificationsCount = UnityEngine.Random.Range(1, 4);
			OnNotificationsCountChanged.NullCheckInvoke();
		}
		
		/// <summary>
		/// Sends both an async and a sync unread-count request, reports any SDK exception as a
		/// silent Helpshift error instead of letting it escape, and returns the cached count as it
		/// stands when the requests are sent.
		/// </summary>
		public int GetNotificationsCount()
		{
			if (!Status)
				return 0;

			try
			{
				_support.requestUnreadMessagesCount(true);
				_support.requestUnreadMessagesCount(false);
			}
			catch (Exception ex)
			{
				GameError.Silent(GameErrorType.HelpshiftErr, ex.ToString());
			}

			return CachedNotificationsCount;
		}
		/// <summary>
		/// Opens a two-entry form titled "Support": the conversation flow with player metadata,
		/// guarded here against a missing MainApplication or ConnectionInfos, followed by the FAQ
		/// flow.
		/// </summary>
		public void ShowDynamic()
		{
			if (!Status)
				return;
			
			var first = new Dictionary<string, object>
			{
				{"type", "conversationFlow"},
				{"title", "Chat with Support Team (ask a question or report a bug here please)"}
			};
			var config = new Dictionary<string,object>
			{
				{"power", (GameClient.Instance != null && GameClient.Instance.User != null ? GameClient.Instance.User.AllUnitsPower : 0L)},
				{"userId", MainApplication.Instance != null && MainApplication.Instance.ConnectionInfos != null ? MainApplication.Instance.ConnectionInfos.ReceivedUserId.ToString() : string.Empty},
				{"realm", MainApplication.Instance != null && MainApplication.Instance.ConnectionInfos != null ? MainApplication.Instance.ConnectionInfos.RealmId : string.Empty},
				{"os", SystemInfo.operatingSystem},
				{"device", SystemInfo.deviceName + ":" + SystemInfo.deviceModel + ":" + SystemInfo.deviceType},
				{"donated", (GameClient.Instance != null && GameClient.Instance.User != null ? GameClient.Instance.User.Donated : false)},
				{"version", Application.version}
			};
			first.Add("hs-custom-metadata", config);
			var emptyConfig = new Dictionary<string, object>();
			first.Add("config", emptyConfig);

			var second = new Dictionary<string, object>
			{
				{"type", "faqsFlow"},
				{"title", "FAQs"}
			};
			_support.showDynamicForm("Support", new []{first, second});
		}

		public void ShowConversation()
		{
			// Clearing the count comes before the Status check, so listeners hear of a drop to
			// zero even when support is inactive.
			CachedNotificationsCount = 0;
			if(!Status)
				return;
			
			var config = new Dictionary<string,object>
			{
				{"power", (GameClient.Instance != null && GameClient.Instance.User != null ? GameClient.Instance.User.AllUnitsPower : 0L)},
				{"userId", (MainApplication.Instance != null && MainApplication.Instance.ConnectionInfos != null ? MainApplication.Instance.ConnectionInfos.ReceivedUserId.ToString() : string.Empty)},
				{"realm", (MainApplication.Instance != null && MainApplication.Instance.ConnectionInfos != null ? MainApplication.Instance.ConnectionInfos.RealmId : string.Empty)},
				{"os", SystemInfo.operatingSystem},
				{"device", SystemInfo.deviceName + ":" + SystemInfo.deviceModel + ":" + SystemInfo.deviceType},
				{"donated", (GameClient.Instance != null && GameClient.Instance.User != null ? GameClient.Instance.User.Donated : false)},
				{"version", Application.version}
			};

			_support.showConversationWithMeta(config);
			// From the first conversation onward the sync poll runs every 30 s instead of 45 s;
			// nothing in this class sets it back.
			_notificationsUpdatePeriodS = 30;
		}

		public void helpshiftSessionEnded(string message)
		{
			// The end of a session triggers a fresh pair of count requests.
			GetNotificationsCount();
		}
	}
}
