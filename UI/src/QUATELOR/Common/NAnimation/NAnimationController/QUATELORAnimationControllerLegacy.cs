using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace QUATELOR.Common.NAnimation.NAnimationController
{
	/// <summary>
	/// Simple custom animation controller based on Unity animation and animation clips with event tags.
	/// 
	/// Version: 1.0
	/// 
	/// Supports legacy AnimationClip (tag-events) 
	/// </summary>
	[RequireComponent(typeof(Animation))]
	[Serializable]
	public class QUATELORAnimationControllerLegacy : MonoBehaviour
	{
		/// <summary>
		/// Debug flag
		/// </summary>
		public static readonly bool DEBUG = false;

		/// <summary>
		/// Common Actions
		/// </summary>
		public delegate void QUATELORAnimationControllerEvent(QUATELORAnimationClipTagType tag = QUATELORAnimationClipTagType.None);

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
		[SerializeField] public Dictionary<QUATELORAnimationClipTagType, float[]> ClipTags;

		/// <summary>
		/// Useful variable, stores previous animation clip's tag name
		/// </summary>
		[HideInInspector] public QUATELORAnimationClipTagType PrevState;

		/// <summary>
		/// Useful variable, stores current animation clip's tag name
		/// </summary>
		[HideInInspector] public QUATELORAnimationClipTagType CurrentState;

		/// <summary>
		/// Useful variable, indictates whether clip is playing
		/// </summary>
		[HideInInspector] public bool IsPlaying;

		/// <summary>
		/// True if parsing of CLIP tags is complete
		/// </summary>
		private bool _isReady;

		/// <summary>
		/// Link to animation attached to the GO
		/// </summary>
		private Animation _animation;

		/// <summary>
		/// Name of the animation clip
		/// </summary>
		private string _clipName;

		/// <summary>
		/// MonoBehaviour.OnAwake callback
		/// </summary>
		private void Awake()
		{
			// Parsing is deferred to OnEnable or Update, because the clip may not be assigned yet.
			_isReady = false;
		}

		public bool IsReady
		{
			get { return _isReady; }
		}

		/// <summary>
		/// MonoBehaviour.Start callback
		/// </summary>
		private void Start()
		{}

		/// <summary>
		/// MonoBehaviour.OnEnable callback
		/// </summary>
		private void OnEnable()
		{
			Init();
		}

		/// <summary>
		/// MonoBehaviour.Update callback
		/// </summary>
		private void Update()
		{
			if (!_isReady)
				Init();

			if (_animation.isPlaying)
				OnEnterFrame();
		}

		/// <summary>
		/// Parsing timeframes for each custom tag
		/// </summary>
		[ContextMenu("Parse Animation Clip")]
		private void Init()
		{
			if (!_isReady)
			{
				// An Animator on the same object is disabled so it cannot override the legacy
				// Animation component.
				var animator = GetComponent<Animator>();
				if (animator)
					animator.enabled = false;

				_animation = GetComponent<Animation>();
				if (_animation.GetClipCount() > 0)
				{
					if (DEBUG)
						Debug.Log("Animation for <" + gameObject.name + "> Parsing...");

					_clipName = _animation.clip.name;

					//create a dictionary whith tags
					ClipTags = new Dictionary<QUATELORAnimationClipTagType, float[]>();
					// Only enum tags are read here; TagCustom events are ignored, and the None tag
					// is skipped.
					var eventsList =
						_animation.clip.events.Where(x => x.functionName == "Tag" && x.intParameter != (int)QUATELORAnimationClipTagType.None).ToList();

					for (int i = 0; i < eventsList.Count; i++)
					{
						var e = eventsList[i];
						var times = new float[2];
						// Times stay in seconds, unlike the Mecanim controller: events at 0.5 s
						// and 1.5 s in a 2 s clip give [0.5, 1.5] and [1.5, 2].
						if (i < eventsList.Count - 1)
						{
							var nextEvent = eventsList[i + 1];
							times[0] = e.time;
							times[1] = nextEvent.time;
						}
						else
						{
							times[0] = e.time;
							times[1] = _animation.clip.length;
						}


						// A duplicate enum tag makes Add throw and leaves the controller not
						// ready.
						ClipTags.Add((QUATELORAnimationClipTagType) e.intParameter, times);
					}

					foreach (var t in ClipTags)
					{
						if (DEBUG)
							Debug.Log(String.Format("Found Tag:{0} at {1} — {2}", t.Key, t.Value[0], t.Value[1]));
					}
					// now we are ready
					_isReady = true;
				}
				else
				{
					Debug.LogWarning("Animation Error: You forgot to attach animation clip to " + gameObject.name);
				}
			}
		}

		/// <summary>
		/// Play clip with specified target tag (e.g Shown, Hidden)
		/// </summary>
		/// <param name="tag"></param>
		public void _GoToAndPlay(QUATELORAnimationClipTagType tag)
		{
			GoToAndPlay(tag);
		}

		/// <summary>
		/// Play clip with specified target tag (e.g Shown, Hidden)
		/// </summary>
		/// <param name="tag"></param>
		public void GoToAndPlay(QUATELORAnimationClipTagType tag, bool isLoop = false)
		{
			if (!_isReady)
				Init();

			if (ClipTags.ContainsKey(tag))
			{
				_animation[_clipName].time = ClipTags[tag][0];
				_animation.Play(_clipName);
				// Sample applies the pose at the new time immediately rather than on the next
				// frame.
				_animation.Sample();

				IsPlaying = true;
				PrevState = CurrentState;
				CurrentState = tag;
				if (!isLoop && OnStateChange != null)
					OnStateChange(CurrentState);
			}
			else
			{
				Debug.LogWarning("Animation Error: Can not find animation tag \"" + tag + "\" in <" + _clipName + "> for " + gameObject.name);
			}
		}

		/// <summary>
		/// Stop clip on specified target tag (e.g Shown, Hidden)
		/// </summary>
		/// <param name="tag"></param>
		public void GoToAndStop(QUATELORAnimationClipTagType tag)
		{
			if (!_isReady)
				Init();

			if (ClipTags.ContainsKey(tag))
			{
				_animation[_clipName].time = ClipTags[tag][0];
				_animation.Play(_clipName);
				_animation.Sample();
				// Stopping after Sample keeps the sampled pose while halting playback.
				_animation.Stop();

				IsPlaying = false;
				PrevState = CurrentState;
				CurrentState = tag;
				if (OnStateChange != null)
					OnStateChange(CurrentState);
			}
			else
			{
				Debug.LogWarning("Animation Error: Can not find animation tag \"" + tag + "\" in <" + _clipName + "> for " + gameObject.name);
			}
		}

		/// <summary>
		/// Time in seconds last seen by OnEnterFrame; Play resumes from it.
		/// </summary>
		private float cachedTime;

		/// <summary>
		/// This function will check is animation state reach end point
		/// </summary>
		private void OnEnterFrame()
		{
			cachedTime = _animation[_clipName].time;
			if (!ClipTags.ContainsKey(CurrentState))
				return;
			if (DEBUG)
				Debug.Log(String.Format("<{0}> : OnEnterFrame, Time={1} of {3}, CurrentState={2}", gameObject.name, cachedTime, CurrentState,
				                          ClipTags[CurrentState][1]));
			// Runs only while the Animation is playing, so stopped sections never report
			// finishing.
			if (_animation[_clipName].time >= (ClipTags[CurrentState][1]))
			{
				if (DEBUG)
					Debug.Log(String.Format("<{0}> : OnEnterFrame>FINISH, Time={1} of {3}, CurrentState={2}, OnStateFinish={4}", gameObject.name, cachedTime, CurrentState,
					                   ClipTags[CurrentState][1],OnStateFinish));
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

			_animation[_clipName].time = cachedTime;
			IsPlaying = true;
			_animation.Play(_clipName);
		}

		/// <summary>
		/// Usefull public methot to stop current clip
		/// </summary>
		public void Stop()
		{
			if (!_isReady)
				Init();

			_animation.Stop(_clipName);
			IsPlaying = false;
		}

		/// <summary>
		/// Animation event
		/// </summary>
		/// <param name="tag"></param>
		public QUATELORAnimationClipTagType Tag(QUATELORAnimationClipTagType tag)
		{
			return tag;
		}

		public string TagCustom(string tag)
		{
			return tag;
		}
	}
}
