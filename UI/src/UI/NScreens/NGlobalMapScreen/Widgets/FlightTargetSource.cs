/*
 * Supplies a map widget's follow target from the icon of a flight's fleet line. When the stored
 * line no longer has an icon, GetTransform looks the line up again through the controller by
 * flight and keeps the result. Following stops once the flight's end time has passed or no icon
 * can be found.
 */
using Game.GlobalMode.Visual.Fleets;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using UnityEngine;
using static UI.Helpers.NFollowTarget;

namespace UI.NScreens.NGlobalMapScreen.Widgets
{
	/// <summary>
	/// Flight target for map wiget follower. Used to track fleet and hide yourself if fleet is no longer on map.
	/// </summary>
	public class FlightTargetSource : ITargetSource
	{
		protected FleetLine Line;

		private IFlight _flight;
		private FleetLineController _linesController;

		public FlightTargetSource(IFlight flight, FleetLine line, FleetLineController linesController)
		{
			_flight = flight;
			Line = line;
			_linesController = linesController;
		}

		public Vector3 GetPosition()
		{
			var transform = GetTransform();
			// Gives the origin when no icon is available, so callers should check ShouldFollow
			// before trusting the position.
			return transform != null ? transform.position : Vector3.zero;
		}

		public Transform GetTransform()
		{
			Transform transform = null;
			if (Line != null && Line.FleetIcon != null && Line.FleetIcon.transform != null)
			{
				transform = Line.FleetIcon.transform;
			}
			else
			{
				// The line is replaced even when the lookup fails, so a null result is stored and
				// the lookup is tried again on the next call.
				Line = _linesController.GetLineByFlight(_flight);
				if (Line != null && Line.FleetIcon != null && Line.FleetIcon.transform != null)
				{
					transform = Line.FleetIcon.transform;
				}
			}
			
			return transform;
		}

		public virtual bool ShouldFollow()
		{
			// Both conditions must hold; at the exact end time the widget still follows.
			return SharedTime.Instance.Now <= _flight.TimeFlightEnded && GetTransform() != null;
		}
	}
}
