/*
 * A flight is a state machine over behaviour objects. It is built either new, in the Initial
 * behaviour, or rebuilt from a stored FlightInfo. Each change of state goes through SetBehavior,
 * which checks the transition table, runs PreEnter and Enter, and keeps the replaced behaviour in
 * a history list. StartFlight moves the flight outward. Return, mission callbacks and
 * OnToHomeFlightDone lead it home and to Done. While travelling, the flight is registered with the
 * notifiers of its home and target planets, and it is unregistered on dismissal or completion.
 * Subclasses supply unit counts, storage info, mission-end handling and travel time.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using SA.Common;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Modules.UserLogic.Flights.Behaviours;
using SA.Shared.Logic.Modules.UserLogic.Flights.Behaviours.Abstract;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Modules.Timelines;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable;
using SA.Shared.Logic.Storable.UserLogic;

#endregion

namespace SA.Shared.Logic.Modules.UserLogic.Flights
	{
	public abstract class Flight : IFlight, IFlight2<UserTimelineId>, IFlightBasicInfo
		{
		/// <summary>
		/// Buff types copied from the user's active buffs into AppliedBuffs when the flight starts.
		/// </summary>
		public static readonly BoostTypes[] StaticBoosts =
			{
			BoostTypes.FuelDiscount,
			BoostTypes.SpeedUpUnits,
			};

		/// <summary>
		/// Key is the current status and value is the set of statuses SetBehavior will accept next.
		/// Done maps to an empty set, so once a flight is Done, no further SetBehavior call can
		/// succeed.
		/// </summary>
		private static readonly Dictionary<FlightStatusType, HashSet<FlightStatusType>> AllowedBehaviorTransitions = new Dictionary<FlightStatusType, HashSet<FlightStatusType>>
			{
				{ FlightStatusType.None, new HashSet<FlightStatusType>{ FlightStatusType.Initial }},
				{ FlightStatusType.Initial, new HashSet<FlightStatusType>{ FlightStatusType.ToTarget }},
				{ FlightStatusType.ToTarget, new HashSet<FlightStatusType>{ FlightStatusType.Performing, FlightStatusType.ToHome }},
				{ FlightStatusType.Performing, new HashSet<FlightStatusType>{ FlightStatusType.OnMission, FlightStatusType.ToHome }},
				{ FlightStatusType.OnMission, new HashSet<FlightStatusType>{ FlightStatusType.ToHome, FlightStatusType.Done }},
				{ FlightStatusType.ToHome, new HashSet<FlightStatusType>{ FlightStatusType.Done }},
				{ FlightStatusType.Done, new HashSet<FlightStatusType>()}
			};

		/// <summary>
		/// Behaviours replaced by SetBehavior, oldest first. The capacity is the table size minus
		/// one, which is 6 here. The load constructor refills this list from storage.
		/// </summary>
		private readonly List<IFlightBehavior> _behaviorHistory = new List<IFlightBehavior>(AllowedBehaviorTransitions.Count - 1); // Exclude Done state
		private IFlightBehavior _flightBehavior;
		private readonly int _id;
		private readonly FlightMissionType _mission;

		#region Methods

		/// <summary>
		/// Ends by entering Initial through SetBehavior, so a new flight always passes the
		/// transition check and the PreEnter/Enter calls.
		/// </summary>
		protected Flight(int id,
			User user,
			PlanetId home,
			IFlightTarget target,
			FlightMissionType mission)
			{
			_id = id;
			_mission = mission;
			ActionResult = FlightActionResult.None;
			User = user;
			HomePlanetId = home;
			Target = target;
			SetBehavior(new FlightInitialBehaviour());
			}

		/// <summary>
		/// Assigns the current behaviour directly instead of calling SetBehavior. No transition
		/// check, PreEnter or Enter runs here, so ResumeTimelines must be called afterwards to
		/// reattach the flight to planets and timelines.
		/// </summary>
		protected Flight(User user, FlightInfo info)
			{
			_id = info.Id;
			HomePlanetId = info.Home;
			_mission = info.Mission;
			Target = info.Target.ToActual();
			_flightBehavior = CreateBehavior(info.Behavior);
			// When nothing was stored, AppliedBuffs stays null. This mirrors SetInfo, which writes
			// null for an empty list.
			if (info.AppliedBuffs != null)
				AppliedBuffs = info.AppliedBuffs.Select(b => new PublicBuff { BoostPackId = b.BoostPackId, DisableTimeUTC = b.DisableTimeUTC }).ToList();
			if (info.BehaviorHistory != null)
				{
				foreach (var historyInfo in info.BehaviorHistory)
					_behaviorHistory.Add(CreateBehavior(historyInfo));
				}

			ActionResult = info.ActionResult;
			User = user;
			}

		#endregion

		#region Properties

		public int Id => _id;
		public UserFlightId FlightId => new UserFlightId(User.Id, Id);
		public FlightMissionType Mission => _mission;
		public PlanetId HomePlanetId { get; private set; }
		public IFlightTarget Target { get; private set; }
		public PlanetId TargetPlanetId => Target.PlanetId;
		public User User { get; private set; }

		private TimelinesModule TimelinesController => User.Timelines;
		public virtual bool Fake => false;
		public bool HasArrivedToTarget { get; private set; }
		public bool HasReceivedMissionImpossible { get; private set; }

		public List<PublicBuff> AppliedBuffs { get; private set; }

		/// <summary>
		/// The timeline is null whenever the current behaviour does not implement
		/// IFlightTimelineBehavior, for example in Initial or Done.
		/// </summary>
		public FlightTimelineState TimelineState
			{
			get
				{
				var timelineBehavior = _flightBehavior as IFlightTimelineBehavior;
				var timeline = timelineBehavior?.Timeline;
				return new FlightTimelineState(Status, timeline);
				}
			}

		public Timeline<UserTimelineId>? ToTargetTP => GetSpecificTP(FlightStatusType.ToTarget);
		public Timeline<UserTimelineId>? MissionTP => GetSpecificTP(FlightStatusType.OnMission);
		public Timeline<UserTimelineId>? ToHomeTP => GetSpecificTP(FlightStatusType.ToHome);

		/// <summary>
		/// Only the current behaviour is inspected, never the history. ToTargetTP, for instance,
		/// becomes null as soon as the flight switches to ToHome. Any status other than the three
		/// timed ones throws.
		/// </summary>
		private Timeline<UserTimelineId>? GetSpecificTP(FlightStatusType status)
			{
			switch (status)
				{
				case FlightStatusType.ToTarget:
				case FlightStatusType.OnMission:
				case FlightStatusType.ToHome:
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(status), status, null);
				}
			var tlState = TimelineState;
			return (tlState.Timeline.HasValue && tlState.Status == status) ? tlState.Timeline : null;
			}

		/// <summary>
		/// Both times fall back to the current time when there is no timeline.
		/// </summary>
		public DateTime TimeFlightStarted => TimelineState.Timeline?.StartTime ?? SharedTime.Instance.Now;
		public DateTime TimeFlightEnded => TimelineState.Timeline?.StopTime ?? SharedTime.Instance.Now;
		/// <summary>
		/// Evaluates to 0 until a behaviour has been set.
		/// </summary>
		public FlightStatusType Status => _flightBehavior?.Status ?? 0;
		public FlightActionResult ActionResult { get; internal set; }

		public event Action Done;

		#endregion

		/// <summary>
		/// Performing and OnMission both rebuild a FlightMissionBehavior. Initial and Done
		/// behaviours are created without a reference to this flight.
		/// </summary>
		private IFlightBehavior CreateBehavior(FlightBehaviorInfo info)
			{
			switch (info.Status)
				{
				case FlightStatusType.Initial: return new FlightInitialBehaviour(info);
				case FlightStatusType.ToHome: return new FlightToHomeBehavior(info, this);
				case FlightStatusType.ToTarget: return new FlightToTargetBehaviour(info, this);
				case FlightStatusType.Performing: return new FlightMissionBehavior(info, this);
				case FlightStatusType.OnMission: return new FlightMissionBehavior(info, this);
				case FlightStatusType.Done: return new FlightDoneBehavior(info);
				default: throw new ArgumentOutOfRangeException(nameof(info.Status), info.Status, null);
				}
			}

		#region Resuming

		/// <summary>
		/// Reattaches a loaded flight. Initial and Done flights are removed through OnDone, and the
		/// method returns false. Timed stages re-register with planets and reload their timeline,
		/// throwing if that fails. A Performing flight is forced home with Return(true). Because
		/// its behaviour is not ToTarget, it returns with CalculateOneWayTime starting now.
		/// </summary>
		public virtual bool ResumeTimelines(TimelineProcessInfo timelineProcessInfo)
			{
			switch (Status)
				{
				case FlightStatusType.Initial:
				case FlightStatusType.Done:
					OnDone();
					return false;
				case FlightStatusType.ToTarget:
				case FlightStatusType.OnMission:
				case FlightStatusType.ToHome:
					RegisterFlight();
					if (_flightBehavior is IFlightTimelineBehavior timelineBehavior)
						{
						var timelineResumeResult = timelineBehavior.Load(timelineProcessInfo);
						if (timelineResumeResult.Failure)
							throw new Exception($"Failed to resume flight {this}: {timelineResumeResult}");
						}
					else
						throw new Exception($"Failed to resume flight {this}");
					break;
				case FlightStatusType.Performing:
					var returned = Return(true);
					if (!returned)
						throw new Exception($"Failed to return flight {this}");
					break;
				default:
					throw new Exception($"Can't resume flight {this}");
				}
			return true;
			}

		#endregion

		#region TimelinesController

		/// <summary>
		/// Writes this flight's state into a storage object supplied by the caller. SetInfo
		/// requires a current behaviour, because _flightBehavior.ToInfo() is called
		/// unconditionally.
		/// </summary>
		protected FlightInfo SetInfo(FlightInfo info)
			{
			info.Id = Id;
			info.Home = HomePlanetId;
			info.Mission = Mission;
			info.Target = Target.ToInfo();
			info.ActionResult = ActionResult;
			info.Behavior = _flightBehavior.ToInfo();
			info.AppliedBuffs = AppliedBuffs == null || AppliedBuffs.Count == 0 ? null : AppliedBuffs.SelectAsArray(b => new BuffPublicInfo { BoostPackId = b.BoostPackId, DisableTimeUTC = b.DisableTimeUTC });
			info.BehaviorHistory = _behaviorHistory.SelectAsArray(b => b.ToInfo());
			return info;
			}

		protected TBehavior GetCurrentBehavior<TBehavior>()
			where TBehavior : class, IFlightBehavior
			{
			return _flightBehavior as TBehavior;
			}

		private void RegisterFlight()
			{
			// Only the travel and mission stages register with planets, so calling this in any
			// other stage throws. The order differs only in which planet is notified first.
			switch (Status)
				{
				case FlightStatusType.ToTarget:
				case FlightStatusType.OnMission:
					RegisterFlight(TargetPlanetId);
					RegisterFlight(HomePlanetId);
					break;
				case FlightStatusType.ToHome:
					RegisterFlight(HomePlanetId);
					RegisterFlight(TargetPlanetId);
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(Status), Status, null);
				}
			}

		/// <summary>
		/// Unregisters from both planets whatever the status is. A planet that has no notifier is
		/// skipped.
		/// </summary>
		protected void UnregisterFlight()
			{
			UnregisterFlight(TargetPlanetId);
			UnregisterFlight(HomePlanetId);
			}

		#endregion

		/// <summary>
		/// Returns null when the current behaviour has no timeline.
		/// </summary>
		public IAwaitableUserTimelineProcess GetCurrentTimelineProcessView()
			{
			var timeline = TimelineState.Timeline;
			if (timeline == null)
				return null;
			return new TimelineProcessView(TimelinesController, timeline.Value);
			}

		public VoidResult StartFlight(DateTime requestedStartTime)
			{
			return StartFlightInternal(requestedStartTime);
			}

		/// <summary>
		/// Clamps the start time: any requested time in the future, or more than 30 s in the past,
		/// is replaced by now. With now at 12:00:00, a request for 12:00:10 gives 12:00:00,
		/// 11:59:00 gives 12:00:00, and 11:59:45 is kept. Moving to ToTarget is only allowed from
		/// Initial, so SetBehavior throws in any other state.
		/// </summary>
		protected virtual DataResult<Timeline<UserTimelineId>> StartFlightInternal(DateTime requestedStartTime)
			{
			var maxTimeDelta = TimeSpan.FromSeconds(30);
			var now = SharedTime.Instance.Now;
			var timeDelta = now - requestedStartTime;
			DateTime resultTime;
			if (requestedStartTime > now)
				{
				SharedLogs.Instance.LogWarning($"Requested start time {requestedStartTime} is older than current time {now} for flight {this}");
				resultTime = now;
				}
			else if (timeDelta > maxTimeDelta)
				{
				SharedLogs.Instance.LogWarning($"Requested start time {requestedStartTime} is too early ({timeDelta} > {maxTimeDelta}), current time: {now}, flight {this}");
				resultTime = now;
				}
			else
				resultTime = requestedStartTime;

			var toTargetBehaviour = new FlightToTargetBehaviour(this);
			var behaviourResult = SetBehavior(toTargetBehaviour, new FlightToTargetBehaviour.Params { StartTime = resultTime });
			if (behaviourResult.Failure)
				return behaviourResult;
			return DataResult<Timeline<UserTimelineId>>.CreateSuccessData(toTargetBehaviour.Timeline);
			}

		/// <summary>
		/// Buffs are recorded first, then the flight registers with both planets. RegisterFlight
		/// throws unless Status is already ToTarget, OnMission or ToHome.
		/// </summary>
		internal void OnFlightStarted()
			{
			ApplyUserBuffs();
			RegisterFlight();
			}

		/// <summary>
		/// Appends one entry per active buff of each static boost type. The list is created lazily
		/// and stays null when the user has no such buffs.
		/// </summary>
		private void ApplyUserBuffs()
			{
			foreach (var staticBoost in StaticBoosts)
				{
				var buffs = User.Buffs.GetBuffsOfType(staticBoost);
				if (buffs.Count == 0)
					continue;
				if (AppliedBuffs == null)
					AppliedBuffs = new List<PublicBuff>();
				AppliedBuffs.AddRange(buffs.Select(b => new PublicBuff { BoostPackId = b.Params.Id, DisableTimeUTC = b.StopTime }));
				}
			}

		/// <summary>
		/// Registers again using the ToHome order, with home first, and then raises the recall
		/// warning and the ToHome flight event.
		/// </summary>
		internal protected virtual void OnFlightToHomeStart()
			{
			RegisterFlight();
			User.Context.UserWarnings.OnFleetRecall(User, this);
			User.Flights.OnFlightEvent(this, FlightEventType.ToHome);
			}

		/// <summary>
		/// Acts at most once per flight. The flag is set only when the current behaviour actually
		/// handled the call, so a call made in an unsuitable state can still be followed by a later
		/// one.
		/// </summary>
		public bool OnMissionImpossible()
			{
			if (HasReceivedMissionImpossible)
				{
				SharedLogs.Instance.LogError($"Flight {this} has already received mission impossible {new StackTrace()}");
				return false;
				}

			var flightImpossible = OnMissionImpossibleInternal();
			if (flightImpossible)
				HasReceivedMissionImpossible = true;
			else
				SharedLogs.Instance.LogWarning($"Invalid state: {_flightBehavior.Status}, {new StackTrace()}");
			return flightImpossible;
			}

		/// <summary>
		/// Only the mission and outward-travel behaviours react to an impossible mission. In every
		/// other state this returns false.
		/// </summary>
		private bool OnMissionImpossibleInternal()
			{
			if (_flightBehavior is FlightMissionBehavior missionBehavior)
				{
				missionBehavior.OnMissionImpossible();
				return true;
				}
			if (_flightBehavior is FlightToTargetBehaviour toTargetBehaviour)
				{
				toTargetBehaviour.OnMissionImpossible();
				return true;
				}
			return false;
			}

		/// <summary>
		/// Only a mission behaviour accepts the action result. In any other state the call is
		/// logged and returns false.
		/// </summary>
		public bool OnActionPerformed(FlightActionResult result, bool impossible)
			{
			if (_flightBehavior is FlightMissionBehavior missionBehaviour)
				{
				missionBehaviour.OnActionPerformed(result, impossible);
				return true;
				}
			SharedLogs.Instance.LogError($"Invalid state: {_flightBehavior.Status}, {new StackTrace()}");
			return false;
			}

		/// <summary>
		/// Throws on a repeated status or a transition not in the table. A PreEnter failure is only
		/// logged, and the switch still proceeds. The old behaviour goes into history and the new
		/// one becomes current before Enter runs, so anything Enter triggers already sees the new
		/// Status. The Enter result is returned.
		/// </summary>
		public VoidResult SetBehavior(IFlightBehavior newFlightBehavior, FlightBehaviorParams behaviorParams = null)
			{
			SharedLogs.Instance.LogInfo($"Setting new status for {this} to {newFlightBehavior.Status}");
			if (Status == newFlightBehavior.Status)
				throw new Exception($"Can't set same status for {this}");
			if (!AllowedBehaviorTransitions[Status].Contains(newFlightBehavior.Status))
				throw new Exception($"Transition for {this} to {newFlightBehavior.Status} is not allowed");

			var preEnterResult = newFlightBehavior.PreEnter(behaviorParams);
			if (preEnterResult.Failure)
				SharedLogs.Instance.LogError(preEnterResult.ToString() + new StackTrace());

			if (_flightBehavior != null)
				_behaviorHistory.Add(_flightBehavior);
			_flightBehavior = newFlightBehavior;
			var enterResult = newFlightBehavior.Enter(behaviorParams);
			if (enterResult.Failure)
				SharedLogs.Instance.LogError(enterResult.ToString() + new StackTrace());
			return enterResult;
			}

		/// <summary>
		/// Passes along whatever ActionResult the mission behaviour has stored by now.
		/// </summary>
		public void OnMissionEnded(TimeSpan? duration)
			{
			OnMissionEndedInternal(duration, ActionResult);
			}

		/// <summary>
		/// &amp;&amp; binds tighter than ||, so a flight can return while flying out in any
		/// mission, but while OnMission only if its mission is Reinforce.
		/// </summary>
		public bool CanReturn()
			{
			return Status == FlightStatusType.ToTarget || Mission == FlightMissionType.Reinforce && Status == FlightStatusType.OnMission;
			}

		public bool Return()
			{
			return Return(false);
			}

		/// <summary>
		/// force skips CanReturn, which ResumeTimelines relies on for Performing flights. While
		/// flying out, the return keeps the full one-way duration but is backdated by the remaining
		/// time. With 100 s in total and 30 s remaining, it starts at now minus 30 s with a 100 s
		/// duration. If the trip ends at start plus duration, the flight arrives 70 s from now, the
		/// time already flown.
		/// </summary>
		public virtual bool Return(bool force)
			{
			if (!force && !CanReturn())
				return false;
			var toTargetBehaviour = _flightBehavior as FlightToTargetBehaviour;
			if (toTargetBehaviour != null)
				{
				var oneWayTime = toTargetBehaviour.Timeline.TotalTime;
				var startTime = SharedTime.Instance.Now - toTargetBehaviour.Timeline.RemainingTime;
				Return(oneWayTime, startTime, true);
				}
			else
				Return(null, true);
			return true;
			}

		/// <summary>
		/// A null duration means no outward timeline is known. The one-way time is then
		/// recalculated, and the trip starts now.
		/// </summary>
		protected void Return(TimeSpan? returnDuration, bool manualReturn)
			{
			if (returnDuration == null)
				{
				SharedLogs.Instance.LogWarning($"Returning flight {this} from invalid state {new StackTrace()}");
				returnDuration = CalculateOneWayTime();
				}
			Return(returnDuration.Value, SharedTime.Instance.Now, manualReturn);
			}

		private void Return(TimeSpan returnDuration, DateTime startTime, bool manualReturn)
			{
			var behaviorParams = new FlightToHomeBehavior.Params
				{
				ToTargetDuration = returnDuration,
				StartTime = startTime,
				ManualReturn = manualReturn,
				};
			SetBehavior(new FlightToHomeBehavior(this), behaviorParams);
			}

		/// <summary>
		/// Dismiss unregisters the flight, and OnDone then unregisters it again and removes it from
		/// the user's flights.
		/// </summary>
		public virtual void ForceDismiss()
			{
			Dismiss();
			OnDone();
			}

		/// <summary>
		/// Cancels the current behaviour and detaches the flight from planets, but leaves it in
		/// User.Flights and does not raise Done.
		/// </summary>
		public void Dismiss()
			{
			_flightBehavior.Cancel();
			User.Context.IncomingFlightsWarnings.GenerateWarningCanceled(this);
			UnregisterFlight();
			}

		protected void CancelCurrentBehavior()
			{
			_flightBehavior.Cancel();
			}

		protected internal virtual void OnToTargetFlightDone()
			{
			HasArrivedToTarget = true;
			}

		/// <summary>
		/// OnDone runs before the switch to Done, so Done handlers and RemoveFlight still see the
		/// ToHome status.
		/// </summary>
		protected internal void OnToHomeFlightDone()
			{
			if (Status != FlightStatusType.ToHome)
				SharedLogs.Instance.LogError(($"Invalid flight {this} status: {Status}{new StackTrace()}"));
			else
				{
				User.Flights.OnFlightEvent(this, FlightEventType.ToHomeDone);
				UnregisterFlight();
				User.Context.GlobalMapWarnings.OnFlightToHomeDone(User, this);
				User.Context.UserWarnings.OnFleetReturned(User, this);
				OnDone();
				SetBehavior(new FlightDoneBehavior());
				}
			}

		/// <summary>
		/// Detaches the flight from planets and from the user's list first, then raises Done.
		/// </summary>
		protected virtual void OnDone()
			{
			UnregisterFlight();
			User.Flights.RemoveFlight(this);
			Done?.Invoke();
			}

		/// <summary>
		/// A planet without a notifier is silently skipped.
		/// </summary>
		protected void RegisterFlight(PlanetId planetId)
			{
			var planetNotifier = User.Galaxy.GetNotifier(planetId);
			planetNotifier?.AddFlight(this);
			}

		protected void UnregisterFlight(PlanetId planetId)
			{
			var planetNotifier = User.Galaxy.GetNotifier(planetId);
			planetNotifier?.RemoveFlight(this);
			}

		/// <summary>
		/// Produces "userId:flightId:status", for example "5:12:ToTarget", which every log line and
		/// exception message includes through ToString.
		/// </summary>
		protected virtual StringBuilder GetString(StringBuilder sb = null)
			{
			sb = sb ?? new StringBuilder();
			sb.AppendFormat("{0}:{1}:{2}", User.Id.ToString(), Id.ToString(), Status.ToString());
			return sb;
			}

		public override string ToString()
			{
			return GetString().ToString();
			}

		public abstract int UnitsCount { get; }

		public abstract FlightInfoBase ToInfo();

		protected abstract void OnMissionEndedInternal(TimeSpan? returnDuration, FlightActionResult actionResult);

		protected internal abstract TimeSpan CalculateOneWayTime();

		public abstract VoidResult InstantReturn();
		}
	}
