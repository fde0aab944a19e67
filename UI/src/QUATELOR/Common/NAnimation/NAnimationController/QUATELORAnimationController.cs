using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace QUATELOR.Common.NAnimation.NAnimationController
{
	/// <summary>
	/// Simple custom animation controller based on Mecanim animator and animation clips with tag events.
	/// 
	/// Version: 1.3
	/// Added support for animation speed (animator param should be named <see cref="SpeedBaseLayer"/>)
	/// </summary>
	[RequireComponent(typeof(Animator))]
	[Serializable]
	public class
		QUATELORAnimationController : MonoBehaviour
	{
		/// <summary>
		/// Debug flag
		/// </summary>
		public static readonly bool DEBUG = false;

		/// <summary>
		/// Common Actions
		/// </summary>
		public delegate void QUATELORAnimationControllerEvent(string tag = "None");

		/// <summary>
		/// Raised when animation come to target custom tag
		/// </summary>
		public event QUATELORAnimationControllerEvent OnStateChange;

		/// <summary>
		/// Raised when animation is reach and of clip
		/// </summary>
		public event QUATELORAnimationControllerEvent OnStateFinish;

		/// <summary>
		/// Tags dictionary, Keys are tags like 'Hidden', 'Shown', Values are time intervals for each tag
		/// </summary>
		[SerializeField] public Dictionary<string, float[]> ClipTags;

		/// <summary>
		/// When true, callers can use tag names read from TagCustom events, and such names are
		/// accepted alongside the enum tag names.
		/// </summary>
		public bool UseCustomStateNames;

		/// <summary>
		/// Useful variable, stores previous animation clip's tag name
		/// </summary>
		[HideInInspector] public string PrevState;

		/// <summary>
		/// Useful variable, stores current animation clip's tag name
		/// </summary>
		public string CurrentState;

		/// <summary>
		/// Useful variable, indictates whether clip is playing
		/// </summary>
		public bool IsPlaying;

		/// <summary>
		/// True if parsing of CLIP tags is complete
		/// </summary>
		private bool _isReady;

		/// <summary>
		/// Link to animator attached to the GO
		/// </summary>
		private Animator _animator;

		/// <summary>
		/// Name of the animation clip
		/// </summary>
		private string _clipName;

		/// <summary>
		/// Cached time for each animation
		/// </summary>
		private float _cachedTime;

		/// <summary>
		/// Animator float parameter that, when present, drives playback speed instead of
		/// Animator.speed, so paused clips can be resumed per layer.
		/// </summary>
		private const string SpeedBaseLayer = "Speed_BaseLayer";

		/// <summary>
		/// Snapshot of the animator parameters taken in Awake; GetSpeed reads this every frame
		/// instead of querying the animator again.
		/// </summary>
		private AnimatorControllerParameter[] _cachedParameters;

		/// <summary>
		/// MonoBehaviour.OnAwake callback
		/// </summary>
		protected void Awake()
		{
			_animator = GetComponent<Animator>();
			_cachedParameters = _animator.parameters;
		}

		/// <summary>
		/// False until a clip with events has been parsed; Init leaves it false when layer 0 has no
		/// clip yet.
		/// </summary>
		public bool IsReady
		{
			get { return _isReady; }
		}

		/// <summary>
		/// MonoBehaviour.OnEnable callback
		/// </summary>
		protected void OnEnable()
		{
			Init();
		}

		/// <summary>
		/// MonoBehaviour.Update callback
		/// </summary>
		protected void Update()
		{
			// Section-end checks only run while playback is moving, so a section stopped with
			// GoToAndStop never raises OnStateFinish.
			if (GetSpeed() > 0)
				OnEnterFrame();
		}

		/// <summary>
		/// Parsing timeframes for each custom tag
		/// </summary>
		[ContextMenu("Parse Animation Clip")]
		public void Init()
		{
			// Parsing runs once per component; a clip swapped in later is not re-read.
			if (_isReady)
				return;

			if (_animator == null)
				_animator = GetComponent<Animator>();

			// Only the first clip on layer 0 is parsed; an empty clip info array (no clip, or an
			// inactive object) leaves the controller not ready.
			var clipInfo = _animator.GetCurrentAnimatorClipInfo(0);
			if (clipInfo.Length > 0)
			{
				var firstClipInfo = clipInfo[0];
				if (DEBUG)
					uLogger.Log("Animation for <" + gameObject.name + "> Parsing...");

				_clipName = firstClipInfo.clip.name;

				//create a dictionary whith tags
				ClipTags = new Dictionary<string, float[]>();
				// Tag events tagged None are skipped, and custom tags need a non-empty
				// string; all remaining events become section boundaries in clip order.
				var filteredEvents =
					firstClipInfo
						.clip
						.events
						.Where(x => x.functionName == "Tag" && x.intParameter != (int)QUATELORAnimationClipTagType.None || x.functionName == "TagCustom" && !string.IsNullOrEmpty(x.stringParameter))
						.ToList();

				// Each section runs from its event to the next one, normalized by clip length. For
				// a 2 s clip with events at 0.5 s and 1.5 s this gives [0.25, 0.75] and [0.75, 1].
				for (var i = 0; i < filteredEvents.Count; i++)
				{
					var e = filteredEvents[i];
					var times = new float[2];
					if (i < filteredEvents.Count - 1)
					{
						var nextEvent = filteredEvents[i + 1];
						times[0] = e.time / firstClipInfo.clip.length;
						times[1] = nextEvent.time / firstClipInfo.clip.length;
					}
					else
					{
						times[0] = e.time / firstClipInfo.clip.length;
						times[1] = 1f;
					}

					// Custom string tags take precedence over the enum value; a repeated tag name
					// makes Add throw and aborts parsing.
					var tag = string.IsNullOrEmpty(e.stringParameter) ? ((QUATELORAnimationClipTagType) e.intParameter).ToString() : e.stringParameter;
					// The first section in the clip becomes the default state reported by
					// GetDefaultStateName.
					if (i == 0)
						CurrentState = tag;

					ClipTags.Add(tag, times);
				}

				if (DEBUG)
				{
					foreach (var t in ClipTags)
					{
						uLogger.Log(String.Format("Found Tag:{0} at {1} — {2}", t.Key, t.Value[0], t.Value[1]));
					}
				}
				// Parsing freezes the clip, so nothing plays until GoToAndPlay or Play is called.
				SetSpeed(0f);
				_isReady = true;
			}
			else if (gameObject.activeInHierarchy)
				uLogger.Log("Animation Error: You forgot to attach animation clip to " + gameObject.name, uLogLevel.Warning);
		}

		public string GetDefaultStateName()
		{
			if (!_isReady)
				Init();
			return CurrentState;
		}

		public bool HasState(string targetTag)
		{
			if (!_isReady)
				Init();
			// With no clip parsed, ClipTags can still be null here, and no state is reported.
			return !string.IsNullOrEmpty(targetTag) && ClipTags != null && ClipTags.ContainsKey(targetTag);
		}

		public bool HasCustomTransition(string from, string to)
		{
			return ClipTags != null && ClipTags.ContainsKey(from + "_" + to);
		}

		/// <summary>
		/// Check transition names from custom animation clip for current transition
		/// e.g. for animation clip with following event sequence: "Show", "Shown", "Hide", "Hidden", "Shown_Exit", "Shown_Exit_2"
		/// to find proper transition between "Shown" and "Hidden" we need to check do we have  some custom tagged region "Shown_Hidden" in animation
		/// if there is no such we pick "Hide"
		/// </summary>
		/// <param name="to"></param>
		/// <returns></returns>
		public bool HasBasicTransition(string from, string to)
		{
			return BasicTransitions.ContainsKey(from + "_" + to);
		}

		

		/// <summary>
		/// A custom region named "From_To" in the clip wins over the built-in basic transition, and
		/// with neither the target tag itself is returned.
		/// </summary>
		public string GetTransitionName(string to)
		{
			string resultState = to;
			if (HasBasicTransition(CurrentState, to))
				resultState = BasicTransitions[CurrentState + "_" + to].ToString();
			if (HasCustomTransition(CurrentState, to))
				resultState = CurrentState + "_" + to;

			return resultState;
		}

		/// <summary>
		/// Play clip with specified target tag (e.g Shown, Hidden)
		/// </summary>
		/// <param name="targetTag"></param>
		public void _GoToAndPlay(QUATELORAnimationClipTagType targetTag)
		{
			GoToAndPlay(targetTag.ToString());
		}

		/// <summary>
		/// Play clip with specified target tag (e.g Shown, Hidden)
		/// </summary>
		/// <param name="targetTag"></param>
		public void GoToAndPlay(QUATELORAnimationClipTagType targetTag, bool isLoop = false)
		{
			GoToAndPlay(targetTag.ToString(), isLoop);
		}

		public void GoToAndPlay(string targetTag, bool isLoop = false)
		{
			if (!_isReady)
				Init();
			if (ClipTags != null && ClipTags.ContainsKey(targetTag))
			{
				SetSpeed(1);
				// Jumps within the clip currently on layer 0; the start time is normalized, which
				// matches Animator.Play's time argument.
				_animator.Play(_animator.GetCurrentAnimatorStateInfo(0).fullPathHash, 0, ClipTags[targetTag][0]);

				IsPlaying = true;
				PrevState = CurrentState;
				CurrentState = targetTag;
				// Loop restarts pass isLoop so listeners are not told about a state change that
				// did not happen.
				if (!isLoop && OnStateChange != null)
					OnStateChange(CurrentState);
			}
			else
			{
				uLogger.Log("Animation Error: Can not find animation tag \"" + targetTag + "\" in <" + _clipName + "> for " + gameObject.name, uLogLevel.Warning);
			}
		}

		public void GoToAndStop(QUATELORAnimationClipTagType targetTag)
		{
			GoToAndStop(targetTag.ToString());
		}

		public void GoToAndStop(string targetTag)
		{
			// ClipTags is checked too, because Init can return without building it.
			if (!_isReady || ClipTags == null)
				Init();

			if (ClipTags == null)
			{
				return;
			}

			if (ClipTags.ContainsKey(targetTag))
			{
				SetSpeed(0);
				_animator.Play(_animator.GetCurrentAnimatorStateInfo(0).fullPathHash, 0, ClipTags[targetTag][0]);

				IsPlaying = false;
				PrevState = CurrentState;
				CurrentState = targetTag;
				if (DEBUG)
					uLogger.Log("GoToAndStop " + targetTag);
				if (OnStateChange != null)
				{
					if (DEBUG)
						uLogger.Log("GoToAndStop OnStateChange=" + OnStateChange);
					OnStateChange(CurrentState);
				}
			}
			else
			{
				uLogger.Log("Animation Error: Can not find animation tag \"" + targetTag + "\" in <" + _clipName + "> for " + gameObject.name, uLogLevel.Warning);
			}
		}

		/// <summary>
		/// This function will check is animation state reach end point
		/// </summary>
		private void OnEnterFrame()
		{
			if (string.IsNullOrEmpty(CurrentState))
				return;

			// Update can reach here before parsing, or after CurrentState was set to a name the
			// clip does not contain.
			if (ClipTags == null || !ClipTags.ContainsKey(CurrentState))
			{
				Debug.LogWarning("QUATELORAnimationController Error: Ciptags dictionary for " + gameObject.name +
				                 " has not been set at this moment yet, OR there is no such tag - " + CurrentState);
				return;
			}

			var currentState = _animator.GetCurrentAnimatorStateInfo(0);
			// normalizedTime keeps growing past 1 on looping states, so the end check below still
			// triggers after wraparound.
			_cachedTime = currentState.normalizedTime;
			if (DEBUG)
				uLogger.Log(String.Format("<{0}> : OnEnterFrame, Time={1} of {3}, CurrentState={2}", gameObject.name, _cachedTime, CurrentState,
				                            ClipTags[CurrentState][1]));
			if (_cachedTime >= (ClipTags[CurrentState][1]))
			{
				if (DEBUG)
					uLogger.Log(String.Format("<{0}> : OnEnterFrame>FINISH, Time={1} of {3}, CurrentState={2}, OnStateFinish={4}", gameObject.name, _cachedTime, CurrentState,
					                            ClipTags[CurrentState][1], OnStateFinish));

				// With no finish listener, the section restarts from its start and loops.
				if (OnStateFinish != null)
					OnStateFinish(CurrentState);
				else
					GoToAndPlay(CurrentState, true);
			}
		}

		/// <summary>
		/// Usefull public methot to resume last playing clip
		/// </summary>
		public void Play()
		{
			if (!_isReady)
				Init();

			// Resumes from the last normalized time sampled by OnEnterFrame, not from the start of
			// the current section.
			_animator.Play(_animator.GetCurrentAnimatorStateInfo(0).fullPathHash, 0, _cachedTime);
			SetSpeed(1);
			IsPlaying = true;
		}

		/// <summary>
		/// Usefull public methot to stop current clip
		/// </summary>
		public void Stop()
		{
			if (!_isReady)
				Init();

			SetSpeed(0);

			IsPlaying = false;
		}

		private void SetSpeed(float speed)
		{
			// This queries live parameters, while GetSpeed uses the Awake snapshot; both must see
			// the same parameter set for play and stop to agree.
			if (_animator.parameters.Any(x => x.name == SpeedBaseLayer))
				_animator.SetFloat(SpeedBaseLayer, speed);
			else
				_animator.speed = speed;
		}

		private float GetSpeed()
		{
			foreach (AnimatorControllerParameter parameter in _cachedParameters)
			{
				if (parameter.name == SpeedBaseLayer)
				{
					
					return _animator.GetFloat(SpeedBaseLayer);
				}
			}
			return _animator.speed;
		}

		/// <summary>
		/// Animation event
		/// </summary>
		/// <param name="targetTag"></param>
		public QUATELORAnimationClipTagType Tag(QUATELORAnimationClipTagType targetTag)
		{
			return targetTag;
		}

		public string TagCustom(string targetTag)
		{
			return targetTag;
		}

		/// <summary>
		/// Keys are "From_To" state pairs and values are the clip section that plays between them.
		/// </summary>
		public static readonly Dictionary<string, QUATELORAnimationClipTagType> BasicTransitions =
			new Dictionary<string, QUATELORAnimationClipTagType>
			{
				{QUATELORAnimationClipTagType.Hidden + "_" + QUATELORAnimationClipTagType.Shown, QUATELORAnimationClipTagType.Show},
				{QUATELORAnimationClipTagType.Shown + "_" + QUATELORAnimationClipTagType.Hidden, QUATELORAnimationClipTagType.Hide},

				{QUATELORAnimationClipTagType.Active + "_" + QUATELORAnimationClipTagType.Inactive, QUATELORAnimationClipTagType.Deactivate},
				{QUATELORAnimationClipTagType.Inactive + "_" + QUATELORAnimationClipTagType.Active, QUATELORAnimationClipTagType.Activate},

				{QUATELORAnimationClipTagType.Deselected + "_" + QUATELORAnimationClipTagType.Selected, QUATELORAnimationClipTagType.Select},
				{QUATELORAnimationClipTagType.Selected + "_" + QUATELORAnimationClipTagType.Deselected, QUATELORAnimationClipTagType.Deselect},
			};
	}
}
