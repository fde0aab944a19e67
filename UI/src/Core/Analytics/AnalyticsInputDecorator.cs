/*
 * Turns raw camera input notifications into analytics calls on MainAnalytics. CameraNotify routes
 * drag start, drag and drag end to handlers that feed a SimpleSwipeTracker. At drag end a
 * qualifying swipe goes to LogSwipe; otherwise a drag longer than half a second goes to
 * LogDragEnd. The Tap family and LogBlock are called directly, and each event is stamped with the
 * touch position and with the current screen or popup and tab read from MainAnalytics.UI. Drag
 * state lives in fields shared across calls, so OnDragStart must come before OnDrag and OnDragEnd
 * within one gesture.
 */
using UnityEngine;
using Core.ErrorHandling;
using QUATELOR.Widgets;

namespace Core.Analytics
{
	public class AnalyticsInputDecorator
	{
		/// <summary>
		/// Classifies one gesture as a swipe. Every move must stay within _comfortZone pixels of
		/// the start, the gesture must finish in under _maxSwipeTime seconds, and it must end more
		/// than _minSwipeDist from where it began.
		/// </summary>
		class SimpleSwipeTracker
		{
			public class SwipeData
			{
				public SwipeData( int length, float time ) 
				{
					Length = length;
					Time = time;
				}

				public int Length { get; private set; }
				public float Time { get; private set; }
			}
			
			private float _startTime;
			private Vector2 _startPosition;
			/// <summary>
			/// Once a move passes the comfort zone this stays false for the rest of the gesture;
			/// only ReigsterStart sets it again.
			/// </summary>
			private bool _couldBeSwipe;
			
			private float _comfortZone = 350;
			private float _minSwipeDist = 75;
			private float _maxSwipeTime = 1f;

			public void ReigsterStart( Vector2 position )
			{
				_startPosition = position;
				_couldBeSwipe = true;
				_startTime = Time.time;
			}

			public void RegisterMove( Vector2 position )
			{
				if( !_couldBeSwipe )
					return;
				
				var dist = Vector2.Distance(_startPosition, position);
				
				if( dist > _comfortZone )
					_couldBeSwipe = false;
			}

			public SwipeData RegisterEnd( Vector2 position )
			{
				if( _couldBeSwipe )
				{
					var time = Time.time - _startTime;
					if( time < _maxSwipeTime )
					{
						var dist = Vector2.Distance( _startPosition, position );
						if( dist > _minSwipeDist )
						{
							// Example: a gesture that starts at (0,0), never moves more than 350
							// away and ends at (100,0) after 0.4 s gives Length 100 and Time 400,
							// because time is stored as whole milliseconds.
							return new SwipeData( (int)dist, (int)(time*1000f) ); 
						}
					}
				}
				
				// Null means the gesture was not a swipe, and OnDragEnd then treats it as an
				// ordinary drag.
				return null;
			}
		}
		
		private MainAnalytics _analytics;
		/// <summary>
		/// Null when no drag is in progress. OnDragEnd resets it, so an end that arrives without a
		/// start logs no drag.
		/// </summary>
		private float? _timeDragStarted;
		/// <summary>
		/// Starts at zero, so presses are only considered after one second of game time has passed.
		/// </summary>
		private float _timeDragEnded;
		private SimpleSwipeTracker _swipeTracker = new SimpleSwipeTracker();

		public AnalyticsInputDecorator( MainAnalytics analytics )
		{
			_analytics = analytics;
		}

		public void CameraNotify( string funcName, GameObject control, object obj )
		{
			if( funcName == "OnDragStart" )
			{
				OnDragStart(control);
			}
			else if( funcName == "OnDrag" )
			{
				OnDrag();
			}
			else if( funcName == "OnDragEnd" )
			{
				OnDragEnd();
			}
			else if (Time.time - _timeDragEnded > 1 && funcName == "OnPress")
			{
				if( control != null && control.GetComponent<UIWidget>() != null )
				{
					if( control.GetComponent<UIButton>() != null )
						return;
					if( control.GetComponent<UIDragScrollView>() != null )
						return;
					if( control.GetComponent<NDragComplicatedScrollView>() != null )
						return;

					var controlId = control.transform != null ? control.transform.GetPath() : string.Empty;
				}
				else if( UICamera.isOverUI )
				{
					var controlId = control != null ? control.transform.GetPath() : string.Empty;
					var value = obj as bool? ?? true;
					if(value)
					{
					}
				}
			}
		}

		public void Tap(string controlId)
		{
			_analytics.LogTap( CurrentScreenOrPopup, CurrentTab, X, Y, "Button:" + controlId);
		}

		public void TapDropDown( string controlId)
		{
			_analytics.LogTap( CurrentScreenOrPopup, CurrentTab, X, Y, "DropDown:" + controlId);
		}

		public void TapTooltip( string controlId)
		{
			_analytics.LogTap( CurrentScreenOrPopup, CurrentTab, X, Y, "Tooltip:" + controlId);
		}

		public void TapFlight()
		{
			_analytics.LogTap( CurrentScreenOrPopup, CurrentTab, X, Y, "FleetLine");
		}

		public void TapMapEntity()
		{
			_analytics.LogTap( CurrentScreenOrPopup, CurrentTab, X, Y, "MapEntity");
		}

		public void LogBlock()
		{
			_analytics.LogBlock( CurrentScreenOrPopup, CurrentTab);
		}

		public void OnDragStart( GameObject control )
		{
			if( UICamera.currentTouch != null )
			{
				_swipeTracker.ReigsterStart(UICamera.currentTouch.pos);
			}
			_timeDragStarted = Time.time;
		}

		public void OnDrag()
		{
			if( UICamera.currentTouch != null )
			{
				_swipeTracker.RegisterMove(UICamera.currentTouch.pos);
			}
		}

		public void OnDragEnd()
		{
			var wasSwipe = false;
			if( UICamera.currentTouch != null )
			{
				var swipe = _swipeTracker.RegisterEnd(UICamera.currentTouch.pos);
				if( swipe != null )
				{
					_analytics.LogSwipe( CurrentScreenOrPopup, CurrentTab, X, Y, swipe.Length, System.TimeSpan.FromMilliseconds(swipe.Time));
					wasSwipe = true;
				}
			}
			// Example: a 0.8 s drag that was not a swipe logs 800 ms, while a 0.3 s drag logs
			// nothing.
			if( !wasSwipe && _timeDragStarted.HasValue && Time.time - _timeDragStarted > 0.5f )
			{
				var timeDragged = Time.time - _timeDragStarted.Value;
				_analytics.LogDragEnd( CurrentScreenOrPopup, CurrentTab, X, Y, (int)(timeDragged*1000f));
			}
			_timeDragStarted = null;
			_timeDragEnded = Time.time;
		}

		public void OnPinch(int zoomDelta, int finalZoom)
		{
			_analytics.LogZoom( CurrentScreenOrPopup, zoomDelta, finalZoom);
		}

		private string CurrentScreenOrPopup
		{
			get
			{
				return _analytics.UI.CurrentScreenOrPopup;
			}
		}

		private string CurrentTab
		{
			get
			{
				return _analytics.UI.CurrentTab;
			}
		}

		/// <summary>
		/// With no current touch both coordinates fall back to 0, so a logged position of 0 may
		/// mean there was no touch.
		/// </summary>
		private int X
		{
			get
			{
				return UICamera.currentTouch != null ? (int)UICamera.currentTouch.pos.x : 0;
			}
		}
		
		private int Y
		{
			get
			{
				return UICamera.currentTouch != null ? (int)UICamera.currentTouch.pos.y : 0;
			}
		}
	}
}
