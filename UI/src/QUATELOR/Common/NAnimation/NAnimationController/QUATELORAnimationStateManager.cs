/*
 * Drives Animator layers whose names start with "SM_" as named state machines. Each layer is
 * tracked by a StateManagerInfo that maps state names to normalized times. SwitchState applies a
 * request, or, while the component is not ready or its animator or object is inactive, CacheCall
 * stores it per manager, with a later request replacing an earlier one, and OnEnable replays it.
 * Start resets managers not yet set to their defaults, and OnDisable caches each manager's current
 * state as a forced request so the next OnEnable restores it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Shared.Logic.Transferable.GalaxyLogic;
using UnityEngine;

namespace QUATELOR.Common.NAnimation.NAnimationController
{
	[Serializable]
	public class QUATELORAnimationStateManager : MonoBehaviour
	{
		[Serializable]
		public class StateManagerInfo
		{
			public string Name;
			/// <summary>
			/// Layer index used for HasState and Play, in place of a lookup by name.
			/// </summary>
			public int Index;
			public int CurrentStateHash;
			public string CurrentState;
			public int DefaultStateHash;
			public string DefaultState;
			/// <summary>
			/// When true, SwitchState seeks to a normalized time inside one state and freezes the
			/// layer there, instead of playing the state from its start.
			/// </summary>
			public bool IsUsingStateTags;
			public string MainClipName;
			[SerializeField]
			public List<string> AvaliableStates;
			[SerializeField]
			public float[] AvaliableStateTimings;
			/// <summary>
			/// Not serialized, so it is false after loading; SwitchState and Init set it, and Start
			/// skips entries where it is true.
			/// </summary>
			[NonSerialized] 
			public bool HasBeenSet;
		}

		/// <summary>
		/// One pending switch per state manager name, overwritten by newer requests and replayed by
		/// OnEnable.
		/// </summary>
		private class CachedSetupData
		{
			public int ShortStateNameHash;
			public string StateName;
			public bool ForceUpdate;

			public CachedSetupData(int shortStateNameHash, string stateName, bool forceUpdate)
			{
				ShortStateNameHash = shortStateNameHash;
				StateName = stateName;
				ForceUpdate = forceUpdate;
			}
		}

		[SerializeField] public List<StateManagerInfo> StateInfos;
		[SerializeField] public string BaseSMClassName;
		public Animator AnimatorRef;

		/// <summary>
		/// Set only once an Animator is found, so Init keeps retrying until one exists.
		/// </summary>
		private bool _initialized;
		/// <summary>
		/// True from OnEnable until OnDisable; while false, the string overload of SwitchState
		/// caches instead of switching.
		/// </summary>
		private bool _isReady;

		private Dictionary<string, CachedSetupData> CachedSetupAggregatedData;

		public void SwitchState(string stateManager, int shortStateNameHash, string stateName = "", bool forceUpdate = false)
		{
			Init();

			// A disabled animator or inactive object cannot apply the switch now, so it is kept
			// for OnEnable.
			if (!AnimatorRef.enabled || !gameObject.activeInHierarchy)
			{
				CacheCall(stateManager, shortStateNameHash, stateName, forceUpdate);
				return;
			}

			// Both names index into the timings. For example, with timings [0, 0.5] for Hidden and
			// Shown, a Hidden to Shown switch differs by 0.5 and proceeds even when the animator
			// hash already matches. Entries built by Init hold one null name, which matches a null
			// name at index 0.
			var fullInfo = StateInfos.FirstOrDefault(x => x.Name == stateManager);
			var nextState = fullInfo.AvaliableStates.IndexOf(stateName);
			var currentState = fullInfo.AvaliableStates.IndexOf(fullInfo.CurrentState);
			var layerIndex = AnimatorRef.GetLayerIndex(stateManager);
			bool hashesAreEqual = AnimatorRef.GetCurrentAnimatorStateInfo(layerIndex).shortNameHash == shortStateNameHash;
			bool stateNameIsDifferentThanCurrent = Math.Abs(fullInfo.AvaliableStateTimings[nextState] - fullInfo.AvaliableStateTimings[currentState]) > 0.001f;

			// if we want to switch into same state - just do nothing
			if (hashesAreEqual && !forceUpdate && !stateNameIsDifferentThanCurrent) 
				return;


			var stateInfo = StateInfos.First(x => x.Name == stateManager);
			var layerInd = StateInfos.First(x => x.Name == stateManager).Index;

			if (layerInd < 0)
			{
				Debug.LogError("QUATELORAnimationStateManager Error: Can't find stateManager with name '" + stateManager + "' in " + AnimatorRef.runtimeAnimatorController.name + " of " + gameObject.name);
				return;
			}

			// Outside play mode nothing is applied and the recorded current state is left
			// unchanged.
			if (!Application.isPlaying)
				return;

			if (!AnimatorRef.HasState(layerInd, shortStateNameHash))
			{
				Debug.LogError("QUATELORAnimationStateManager Error: Can't find state with name '" + stateName + "' in '" + stateManager + "', in " + AnimatorRef.runtimeAnimatorController.name + " of " + gameObject.name);
				return;
			}

			// now we must calculate the proper time corresponding to given stateName
			var targetTime = stateInfo.AvaliableStateTimings[nextState];
			if (stateInfo.IsUsingStateTags)
			{
				var runtimeController = AnimatorRef.runtimeAnimatorController;
				var pos = runtimeController.animationClips.Select(x => x.name).ToList().IndexOf(stateInfo.MainClipName);
				if (pos < 0)
				{
					Debug.LogWarning("QUATELORAnimationStateManager Error: Cant find animation clip '" + stateInfo.MainClipName + "' for StateManager '" + stateManager + "'");
					return;	
				}

				// The speed parameter is raised so Update moves the layer onto targetTime, then
				// zeroed so the pose stays frozen at that time.
				AnimatorRef.SetFloat("Speed_" + stateInfo.Name, 1);
				AnimatorRef.Play(shortStateNameHash, layerInd, targetTime);
				AnimatorRef.Update(Time.deltaTime);
				AnimatorRef.SetFloat("Speed_" + stateInfo.Name, 0);

				// Marks an attached UIWidget dirty so it picks up the new pose.
				if (gameObject.GetComponent<UIWidget>() != null)
				{
					gameObject.GetComponent<UIWidget>().SetDirty();
				}
			}
			else
				AnimatorRef.Play(shortStateNameHash, layerInd);

			// Recorded only after a successful switch; OnDisable caches these values for replay.
			stateInfo.CurrentStateHash = shortStateNameHash;
			stateInfo.CurrentState = stateName;

			stateInfo.HasBeenSet = true;
		}

		private void CacheCall(string stateManager, int shortStateNameHash, string stateName, bool forceUpdate = false)
		{
			if (CachedSetupAggregatedData == null)
				CachedSetupAggregatedData = new Dictionary<string, CachedSetupData>();

			// One request per manager: an existing entry is overwritten in place rather than
			// queued.
			if (CachedSetupAggregatedData.ContainsKey(stateManager))
			{
				var cachedData = CachedSetupAggregatedData[stateManager];
				cachedData.ShortStateNameHash = shortStateNameHash;
				cachedData.StateName = stateName;
				cachedData.ForceUpdate = forceUpdate;
			}
			else
			{
				var cachedData = new CachedSetupData(shortStateNameHash, stateName, forceUpdate);
				CachedSetupAggregatedData.Add(stateManager, cachedData);
			}
		}

		/// <summary>
		/// Converts the name to the short hash that the Animator compares against shortNameHash.
		/// </summary>
		public void SwitchState(string stateManager, string stateName, bool forceUpdate = false)
		{
			// Before the first OnEnable, only the latest request overall is kept; earlier cached
			// requests are dropped.
			if (_isReady)
				SwitchState(stateManager, Animator.StringToHash(stateName), stateName, forceUpdate);
			else 
			{ 
				// need to clear all cached data if we need to store new one
				if (CachedSetupAggregatedData != null && !_initialized)
				{
					CachedSetupAggregatedData.Clear();
				}
				CacheCall(stateManager, Animator.StringToHash(stateName), stateName, forceUpdate);
			}
		}

		/// <summary>
		/// Appends an entry for each "SM_" layer that StateInfos does not already name, so
		/// serialized entries are kept as they are.
		/// </summary>
		private void Init()
		{
			if (_initialized)
				return;

			if (AnimatorRef == null)
				AnimatorRef = GetComponent<Animator>();

			if (AnimatorRef == null)
			{
				uLogger.Log("QUATELORAnimationStateManager Error: Can't find Animator component in " + gameObject.name, uLogLevel.Error);
				return;
			}

			for (int i = 0; i < AnimatorRef.layerCount; i++)
			{
				if (AnimatorRef.GetLayerName(i).StartsWith("SM_"))
				{
					if (StateInfos == null)
					{
						StateInfos = new List<StateManagerInfo>();
					}

					if (StateInfos.Any(x => x.Name == AnimatorRef.GetLayerName(i)))
						continue;

					Debug.Log(AnimatorRef.GetLayerName(i) + " - GetCurrentAnimatorStateInfo = " + AnimatorRef.GetCurrentAnimatorStateInfo(i));

					// The layer's state names are not known here: its current state, the default, is
					// kept as its one unnamed state, so a replayed switch finds it and Start leaves it.
					var stateInfo = new StateManagerInfo()
					{
						DefaultStateHash = AnimatorRef.GetCurrentAnimatorStateInfo(i).shortNameHash,
						AvaliableStates = new List<string> { null },
						AvaliableStateTimings = new float[1],
						HasBeenSet = true
					};
					stateInfo.CurrentStateHash = stateInfo.DefaultStateHash;
					stateInfo.Name = AnimatorRef.GetLayerName(i);
					stateInfo.Index = i;
					StateInfos.Add(stateInfo);
				}
			}

			_initialized = true;
		}

		private void ResetAllStateManagersToDefaultStates(bool dontResetIfAlreadySet = false)
		{
			// reset all state machines to default states
			foreach (var stateManagerInfo in StateInfos)
			{
				// Start skips managers that received a switch before it ran, so early requests are
				// not overwritten by defaults, and those that Init read from the animator.
				if (dontResetIfAlreadySet && stateManagerInfo.HasBeenSet)
					continue;

				// Forced, so the default is applied even when the layer already sits in that
				// state.
				SwitchState(stateManagerInfo.Name, stateManagerInfo.DefaultState, true);
			}
		}

		private void OnEnable()
		{
			_isReady = true;
			Init();
			// run switching of state manager if we have cached data 
			if (CachedSetupAggregatedData != null)
			{
				// The requests are copied and the cache is cleared first, because a replayed
				// SwitchState may call CacheCall again, and changing the dictionary while
				// enumerating it would throw.
				var pendingData = CachedSetupAggregatedData.ToList();
				CachedSetupAggregatedData.Clear();
				foreach (var cachedData in pendingData)
				{
					SwitchState(cachedData.Key, cachedData.Value.ShortStateNameHash, cachedData.Value.StateName, cachedData.Value.ForceUpdate);
				}
			}
		}

		private void OnDisable()
		{
			// store a cache for restoring state machines to the last state
			_isReady = false;
			foreach (var stateManagerInfo in StateInfos)
			{
				// forceUpdate is true so the replay reapplies the state even if the animator
				// already reports the same hash.
				CacheCall(stateManagerInfo.Name, stateManagerInfo.CurrentStateHash, stateManagerInfo.CurrentState, true);
			}
		}

		/// <summary>
		/// Runs after OnEnable, so managers set by replayed requests keep their state.
		/// </summary>
		private void Start()
		{
			ResetAllStateManagersToDefaultStates(true);
		}

		/// <summary>
		/// Linear search: true when any entry in source has the given key.
		/// </summary>
		private bool KvpContainsKey(string key, List<Kvp<string, StateManagerInfo>> source)
		{
			return source.Any(x => x.Key == key);
		}

		/// <summary>
		/// Animation event
		/// </summary>
		/// <param name="stateName"></param>
		public void StateTag(string stateName)
		{ }
	}
}
