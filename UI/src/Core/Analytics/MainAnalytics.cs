/*
 * Central Google Analytics reporter that also owns the input and UI decorators. Init configures
 * the GoogleAnalyticsV4 component with the tracking code and client ID and starts a session, and
 * only after that do the public Log methods pass CanLog. Each public method builds a hit,
 * optionally tags it with custom dimensions and hands it to a private LogScreen, LogEvent or
 * LogException. Those all end in LogHit, which appends user, attribution, timestamp, client and
 * session dimensions before calling GoogleAnalyticsV4. LoggedInUser stores the statistics session
 * ID that later hits carry.
 */
using System;
using System.Globalization;
using Client.Base;
using Core.ErrorHandling;
using UnityEngine;
using QUATELOR.Common;

namespace Core.Analytics
{
	public class MainAnalytics
	{
		private LazyInitObject<AnalyticsInputDecorator> _inputDecorator;
		private LazyInitObject<AnalyticsUIDecorator> _screensDecorator;

		private GoogleAnalyticsV4 _googleAnalytics;
		private string _statisticsSessionId;
		private bool _inited;

		/// <summary>
		/// These values are used as custom metric indexes, so numbering starts at 1 and reordering
		/// the members would move data into other slots.
		/// </summary>
		enum CustomMetrics
		{
			ScreenTime = 1,
			ZoomDelta,
			FinalZoom,
			TapX,
			TapY,
			SwipeLength,
			SwipeTime
		}

		/// <summary>
		/// These values are used as custom dimension indexes starting at 1, so each member's
		/// position fixes the slot its value is reported in.
		/// </summary>
		enum CustomParams
		{
			PromoId = 1,
			UserId,
			ContactId,
			Tab,
			ControlId,
			AppsFlyerMediaSource,
			AppsFlyerCampaign,
			ClientId,
			SessionId,
			HitTimestamp
		}

		/// <summary>
		/// Member names become event actions through ToString, so renaming a member changes the
		/// reported action.
		/// </summary>
		enum Events
		{
			Zoom,
			Tap,
			DragStart,
			DragEnd,
			Swipe,
			Blocking
		}

		public MainAnalytics( GoogleAnalyticsV4 googleAnalytics )
		{
			_googleAnalytics = googleAnalytics;

			// Each decorator is built from a factory that passes in this instance, and the Input
			// and UI properties read them through Value.
			_screensDecorator = new LazyInitObject<AnalyticsUIDecorator>(()=>{return new AnalyticsUIDecorator(this);});
			_inputDecorator = new LazyInitObject<AnalyticsInputDecorator>(()=>{return new AnalyticsInputDecorator(this);});
		}

		public AnalyticsInputDecorator Input
		{
			get
			{
				return _inputDecorator.Value;
			}
		}

		public AnalyticsUIDecorator UI
		{
			get
			{
				return _screensDecorator.Value;
			}
		}

		public void Init( string trackCode, string clientId)
		{
			// Once a session has started, further calls are ignored.
			if( _inited )
				return;

			Debug.Log( string.Format( "[GA]: Track: {0}", trackCode ) );
			Debug.Log( string.Format( "[GA]: Client: {0}", clientId ) );
			Debug.Log( string.Format( "[GA]: Bundle identifier {0}", UnityEngine.Application.identifier ) );
			Debug.Log( string.Format( "[GA]: Bundle version {0}", UnityEngine.Application.version ) );

			_googleAnalytics.bundleIdentifier = UnityEngine.Application.identifier;
			_googleAnalytics.bundleVersion = UnityEngine.Application.version;
			_googleAnalytics.IOSTrackingCode = trackCode;
			_googleAnalytics.androidTrackingCode = trackCode;
			_googleAnalytics.otherTrackingCode = trackCode;
			_googleAnalytics.logLevel = GoogleAnalyticsV4.DebugMode.VERBOSE;
			_googleAnalytics.Init();
			_googleAnalytics.SetUserIDOverride(clientId);
			_googleAnalytics.SetTrackingCode(trackCode);

			// _inited is set only when analytics is enabled, so a call made while it is disabled
			// leaves Init free to run the full setup again later.
			if( IsGoogleAnalyticsEnabled )
			{
				_googleAnalytics.StartSession();
				_inited = true;
				Debug.Log("[GA]: Session started!");
			}
		}

		public void LoggedInUser( int id, string statisticsSessionId )
		{
			_statisticsSessionId = statisticsSessionId;
			
			// The user ID override needs an initialised, enabled tracker, but the Firebase
			// properties below are set either way.
			if(CanLog(_statisticsSessionId))
			{
				_googleAnalytics.SetUserIDOverride(id.ToString());
			}

			// Failures in the Firebase calls or in reading the application objects are logged and
			// swallowed, so login carries on.
			try
			{
				var realm = MainApplication.Instance.ConnectionInfos.RealmId ?? "no_realm_specified";
				var campaign = MainApplication.Instance.SystemInfoProvider.Partner ?? string.Empty;
				var mediaSource = MainApplication.Instance.SystemInfoProvider.MediaSource ?? string.Empty;
				Firebase.Analytics.FirebaseAnalytics.SetUserProperty("realm_id", realm);
				Firebase.Analytics.FirebaseAnalytics.SetUserProperty("attribution_campaign", campaign);
				Firebase.Analytics.FirebaseAnalytics.SetUserProperty("attribution_source", mediaSource);
			}
			catch (Exception e)
			{
				uLogger.LogError(e);
			}
		}

		public void LogTransaction( string transID, string affiliation, double revenue, double tax, double shipping, string currencyCode)
		{
			var id = string.Concat( transID, " ", affiliation );
			if( !CanLog( id ) )
				return;
			
			var hit = new TransactionHitBuilder();
			hit.SetCurrencyCode(currencyCode);
			hit.SetAffiliation(affiliation);
			hit.SetRevenue(revenue);
			hit.SetTax(tax);
			hit.SetShipping(shipping);
			hit.SetTransactionID(transID);
			
			// Passing the tracker's method as a delegate lets LogHit add the shared dimensions
			// before sending, whatever the hit type.
			LogHit( hit, _googleAnalytics.LogTransaction );
		}

		public void LogItem( string transID, string name, string sku, string category, double price, long quantity, string currencyCode)
		{
			var id = string.Concat( transID, " ", name );
			if( !CanLog( id ) )
				return;
			
			var hit = new ItemHitBuilder();
			hit.SetCategory( category );
			hit.SetTransactionID( transID );
			hit.SetSKU( sku );
			hit.SetCurrencyCode( currencyCode );
			hit.SetPrice( price );
			hit.SetQuantity( quantity );
			hit.SetName( name );
			
			LogHit( hit, _googleAnalytics.LogItem );
		}

		public void LogTiming( string timingCategory, long timingInterval, string timingName, string timingLabel)
		{
			var id = string.Concat( timingCategory, " ", timingName );
			if( !CanLog( id ) )
				return;
			
			var hit = new TimingHitBuilder();
			hit.SetTimingCategory( timingCategory );
			hit.SetTimingInterval( timingInterval );
			hit.SetTimingName( timingName );
			hit.SetTimingLabel( timingLabel );
			
			LogHit( hit, _googleAnalytics.LogTiming );
		}

		public void LogSocial( string network, string action, string target )
		{
			var id = string.Concat( network, " ", action, " ", target );
			if( !CanLog( id ) )
				return;
			
			var hit = new SocialHitBuilder();
			hit.SetSocialAction( action );
			hit.SetSocialNetwork( network );
			hit.SetSocialTarget( target );
			
			LogHit( hit, _googleAnalytics.LogSocial );
		}

		public void LogException( string errorMessage, bool isFatal )
		{
			if( !CanLog( errorMessage ) )
				return;

			var hit = new ExceptionHitBuilder();
			hit = hit.SetExceptionDescription( errorMessage );
			hit = hit.SetFatal( isFatal );
			// Goes to the private overload chosen by builder type, which sends through LogHit.
			LogException( hit );
		}

		public void LogPopup( string popupName )
		{
			if( !CanLog( popupName ) )
				return;

			var hit = LogScreenInternal( popupName );
			LogScreen( hit );
		}
		
		public void LogScreen( string screenName )
		{
			if( !CanLog( screenName ) )
				return;

			var hit = LogScreenInternal( screenName );
			LogScreen( hit );
		}

		public void LogScreenTab( string screenName, string tabName )
		{
			if( !CanLog( screenName + " " + tabName ) )
				return;
			
			var hit = LogScreenInternal( screenName );
			// The tab goes into the Tab dimension instead of the screen name, so a screen reports
			// one name across all its tabs.
			hit = hit.SetCustomDimension((int)CustomParams.Tab, tabName);
			LogScreen( hit );
		}

		public void LogPromoScreen( string promoId )
		{
			if( !CanLog( promoId ) )
				return;
			
			var hit = LogScreenInternal( "Promo Screen" );
			hit = hit.SetCustomDimension( ( int )CustomParams.PromoId, promoId );
			LogScreen( hit );
		}

		public void LogWorldChatScreen( string contactId )
		{
			if( !CanLog( string.Format( "Contact id: {0}", contactId ) ) )
				return;
			
			var hit = LogScreenInternal( "WorldChat" );
			hit = hit.SetCustomDimension( ( int )CustomParams.ContactId, contactId );
			LogScreen( hit );
		}

		public void LogCorporationChatScreen( string contactId )
		{
			if( !CanLog( string.Format( "Corp Contact id: {0}", contactId ) ) )
				return;
			
			var hit = LogScreenInternal( "CorporationChat" );
			hit = hit.SetCustomDimension( ( int )CustomParams.ContactId, contactId );
			LogScreen( hit );
		}

		public void LogPrivateChatScreen( string contactId )
		{
			if( !CanLog( string.Format( "Private Contact id: {0}", contactId ) ) )
				return;
			
			var hit = LogScreenInternal( "PrivateChat" );
			hit = hit.SetCustomDimension( ( int )CustomParams.ContactId, contactId );
			LogScreen( hit );
		}

		public void LogTap( string screenName, string tab, int x, int y, string controlId)
		{
			if( !CanLog( screenName + " " + tab ) )
				return;

			// Example: a tap on screen Fleet, tab Ships, control Button:Ok gets the label
			// "Fleet/Ships/Button:Ok", and the control ID is also sent as its own dimension.
			var hit = LogTouchInternal( Events.Tap, screenName, tab, controlId, x, y);
			hit = hit.SetCustomDimension( (int)CustomParams.ControlId, controlId );
			LogEvent( hit );
		}

		public void LogZoom( string screenName, int zoomDelta, int finalZoom)
		{
		}

		public void LogDragEnd( string screenName, string tab, int x, int y, int dragTime)
		{
		}

		public void LogSwipe( string screenName, string tab, int x, int y, int swipeLength, TimeSpan swipeTime)
		{
		}

		public void LogBlock( string screenName, string tab)
		{
			if( !CanLog( screenName + " " + tab ) )
				return;

			LogEvent( LogEventInternal( Events.Blocking, screenName, tab, null));
		}

		public void LogTutor(string tutorStep)
		{
			if( !CanLog(tutorStep) )
				return;

			// Tutorial events bypass LogEventInternal, so they carry no label and no time metric.
			var hit = new EventHitBuilder ();
			hit = hit.SetEventCategory( "Tutorial" );
			hit = hit.SetEventAction( tutorStep );
			LogEvent( hit );
		}
		
		private void LogException( ExceptionHitBuilder hit )
		{
			if (!CanLog(hit.ToString()))
				return;

			LogHit( hit, _googleAnalytics.LogException );
		}

		private void LogEvent( EventHitBuilder hit )
		{
			if (!CanLog(hit.ToString()))
				return;

			LogHit( hit, _googleAnalytics.LogEvent );
			
		}

		private void LogScreen( AppViewHitBuilder hit )
		{
			if( !CanLog( hit.ToString() ) )
				return;

			// Screen hits get the time-of-day metric here, while event hits get it in
			// LogEventInternal.
			hit = AddTime(hit);
			LogHit( hit, _googleAnalytics.LogScreen );
		}

		private void LogHit<T>( T hit, Action<T> logMethod) where T : HitBuilder<T>
		{
			// Hits are dropped silently when analytics is disabled, when the delegate is null or
			// when Init has not started a session.
			if( !IsGoogleAnalyticsEnabled || logMethod == null || !_inited)
				return;

			// Each Add step returns the builder unchanged when its source data is missing, so
			// missing data only leaves that one dimension out.
			hit = AddUserId( hit );
			hit = AddAppsFlyerInfo( hit );
			hit = AddTimeStamp(hit);
			hit = AddClientId( hit );
			hit = AddSessionId( hit );

			if( logMethod != null)
				logMethod( hit );
		}

		private AppViewHitBuilder LogScreenInternal(string screenName)
		{
			var hit = new AppViewHitBuilder();
			hit = hit.SetScreenName(screenName);
			return hit;
		}

		private EventHitBuilder LogEventInternal( Events eventType, string screenName, string tab, string controlId)
		{
			var hit = new EventHitBuilder ();
			hit = AddTime(hit);
			hit = hit.SetEventCategory("Interaction");
			hit = hit.SetEventAction(eventType.ToString());
			// An empty tab or control ID is left out together with its slash. For example, screen
			// "Base" with no tab and no control gives "Base".
			hit = hit.SetEventLabel(screenName + (string.IsNullOrEmpty(tab) ? string.Empty : "/" + tab) + (string.IsNullOrEmpty(controlId) ? string.Empty : "/" + controlId));
			return hit;
		}

		private EventHitBuilder LogTouchInternal( Events eventType, string screenName, string tab, string controlId, int x, int y)
		{
			var hit = LogEventInternal( eventType, screenName, tab, controlId);
			return hit;
		}

		private T AddUserId<T>( T builder ) where T : HitBuilder<T>
		{
			if (GameClient.Instance == null || GameClient.Instance.User == null )
				return builder;
			return builder.SetCustomDimension((int)CustomParams.UserId, GameClient.Instance.User.Id.ToString());
		}

		private T AddAppsFlyerInfo<T>(T builder) where T : HitBuilder<T>
		{
			var app = MainApplication.Instance;
			// Attribution is added only when a media source is known. The campaign then comes from
			// Partner, even if Partner is empty.
			if (app == null || app.SystemInfoProvider == null || string.IsNullOrEmpty(app.SystemInfoProvider.MediaSource))
				return builder;

			builder = builder.SetCustomDimension((int) CustomParams.AppsFlyerCampaign, MainApplication.Instance.SystemInfoProvider.Partner);
			return builder.SetCustomDimension((int) CustomParams.AppsFlyerMediaSource, MainApplication.Instance.SystemInfoProvider.MediaSource);
		}

		private T AddClientId<T>(T builder) where T : HitBuilder<T>
		{
			var app = MainApplication.Instance;
			if (app == null || app.SystemInfoProvider == null || string.IsNullOrEmpty(app.SystemInfoProvider.AdsId))
				return builder;

			return builder.SetCustomDimension((int)CustomParams.ClientId, MainApplication.Instance.SystemInfoProvider.AdsId);
		}

		private T AddTime<T>(T builder) where T : HitBuilder<T>
		{
			// Seconds since UTC midnight, sent in the ScreenTime metric slot; for example,
			// 13:30:00 UTC gives 48600.
			var time = (float)DateTime.UtcNow.TimeOfDay.TotalSeconds;
			return builder.SetCustomMetric((int)CustomMetrics.ScreenTime, time);
		}

		private T AddTimeStamp<T>(T builder) where T : HitBuilder<T>
		{
			// Invariant culture keeps the timestamp format the same whatever the device locale.
			return builder.SetCustomDimension((int)CustomParams.HitTimestamp, DateTime.UtcNow.ToString(CultureInfo.InvariantCulture));
		}

		private T AddSessionId<T>(T builder) where T : HitBuilder<T>
		{
			// The session ID is attached only after a user is logged in and LoggedInUser has
			// stored a non-empty ID.
			if (GameClient.Instance == null 
				|| GameClient.Instance.User == null
				|| string.IsNullOrEmpty(_statisticsSessionId))
				return builder;

			var app = MainApplication.Instance;
			if (app == null || app.SystemInfoProvider == null)
				return builder;

			return builder.SetCustomDimension((int)CustomParams.SessionId, _statisticsSessionId);
		}



		private bool IsGoogleAnalyticsEnabled
		{
			get
			{
				var app = MainApplication.Instance;
				return app != null && app.ApplicationSettings != null && app.ApplicationSettings.GoogleAnalyticsEnabled;
			}
		}

		/// <summary>
		/// The id argument does not affect the result; logging depends only on the enabled setting
		/// and on a started session.
		/// </summary>
		private bool CanLog(string id)
		{
			if( IsGoogleAnalyticsEnabled && _inited )
				return true;
			return false;
		}
	}
}
