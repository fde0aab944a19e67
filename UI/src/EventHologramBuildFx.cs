/*
 * Drives an event banner on a building hologram: every 20th frame it picks the running event that
 * ends soonest and shows that event's art, remaining time and title, then tints glows, lights and
 * labels by the kind of event. GetEventModel keeps its pick in _eventModel between calls, Update
 * reads that pick, and LoadBanner fills mainHologram.sprite once for each shown event. When no
 * event remains, Update hides the banner and clears the sprite and retry counter, so the next
 * event's art is fetched fresh.
 */
using Client;
using static Client.Wrappers.ClientEventsStore;
using Core;
using Game.Common.Visual;
using SA.Common.Resources;
using System;
using UI.NScreens.EventsScreen;
using UnityEngine;

public class EventHologramBuildFx : MonoBehaviour
{
	public SpriteRenderer mainHologram;

	public UILabel[] timers;

	public UILabel[] titles;

	public GameObject banner;

	public Renderer[] glows;

	public Renderer[] _buildingLights;

	public Color greenColor;

	public Color blueColor;

	public Color goldColor;

	public Color greenColorAlpha;

	public Color blueColorAlpha;

	public Color goldColorAlpha;

	public Color titlegreenColor;

	public Color titleblueColor;

	public Color titlegoldColor;

	/// <summary>
	/// Event currently shown; it is kept across GetEventModel calls, so the previous pick competes
	/// with each new list.
	/// </summary>
	private EventModelSource _eventModel;

	/// <summary>
	/// Banner load attempts since the last success or hide; a failed load retries while this is
	/// below 3.
	/// </summary>
	private int _countSize;

	private void Start()
	{
		banner.gameObject.SetActive(value: false);
		mainHologram.sprite = null;
	}

	private void OnEnable()
	{
		// Refreshes the store so CurrentEvents is up to date when Update next reads it.
		GameClient.Instance.EventsStore.RefreshEvents();
	}

	/// <summary>
	/// Keeps the event with the smallest positive remaining time (StartTime minus server time plus
	/// Duration); a held event with no time left is replaced by any event that still has time.
	/// Example: held 100 s and candidate 40 s gives the candidate; a candidate at -5 s is skipped.
	/// </summary>
	private void GetEventModel()
	{
		if (GameClient.Instance != null && GameClient.Instance.EventsStore.CurrentEvents.Count > 0)
		{
			for (int i = 0; i < GameClient.Instance.EventsStore.CurrentEvents.Count; i++)
			{
				if (_eventModel == null)
				{
					// With nothing held, the first entry is taken unchecked; the expiry test after
					// the loop drops it if it has already ended.
					_eventModel = GameClient.Instance.EventsStore.CurrentEvents[i];
					continue;
				}
				EventModelSource eventModelSource = GameClient.Instance.EventsStore.CurrentEvents[i];
				TimeSpan timeSpan = _eventModel.StartTime - MainApplication.Instance.CachedServerTime + _eventModel.Duration;
				double remaining = (eventModelSource.StartTime - MainApplication.Instance.CachedServerTime + eventModelSource.Duration).TotalSeconds;
				if (remaining > 0.0 && (remaining < timeSpan.TotalSeconds || timeSpan.TotalSeconds <= 0.0))
				{
					_eventModel = eventModelSource;
				}
			}
		}
		else
		{
			_eventModel = null;
		}
		if (_eventModel != null && (_eventModel.StartTime - MainApplication.Instance.CachedServerTime + _eventModel.Duration).TotalSeconds <= 0.0)
		{
			_eventModel = null;
		}
	}

	private void LoadBanner()
	{
		// A sprite that is already set means the art is loaded, so each shown event is fetched
		// only once.
		if (mainHologram.sprite != null || SA.Resources.ResourceStorage.Instance == null)
		{
			return;
		}
		_countSize++;
		// The art path depends on whether the event is current, league-based and corporate, and on
		// its type.
		ResourcesAwaiter.Instance.GetResource(EventsScreen.EventArtPath(_eventModel.IsCurrent, _eventModel.LeagueId != 0, _eventModel.IsCorporate, _eventModel.Params.Type.ToString()), delegate(IResource<Sprite> eventArt)
		{
			if (eventArt != null)
			{
				mainHologram.sprite = eventArt.Asset;
				_countSize = 0;
			}
			else if (_countSize < 3)
			{
				LoadBanner();
			}
		}, base.gameObject);
	}

	private void Update()
	{
		// Work is throttled to one pass in every 20 frames.
		if (Time.frameCount % 20 != 0 || GameClient.Instance == null)
		{
			return;
		}
		GetEventModel();
		if (GameClient.Instance.EventsStore.CurrentEvents.Count > 0 && _eventModel != null)
		{
			LoadBanner();
			banner.gameObject.SetActive(value: true);
			foreach (UILabel timer in timers)
			{
				TimeSpan t = _eventModel.StartTime - MainApplication.Instance.CachedServerTime + _eventModel.Duration;
				timer.text = QUATELOR.Common.TimeFormatHelper.ApplyFormatTime(t, QUATELOR.Common.Helpers.NFormatHelperEnums.ValueFormatTime.Process);
			}
			// League id 0 selects the special-event title; any other id selects the competition
			// title.
			if (_eventModel.LeagueId == 0)
			{
				string text = QUATELOR.Localization.NLocaleSystem.GetString("events_special");
				foreach (UILabel title in titles)
				{
					title.text = text.ToUpper();
				}
			}
			else
			{
				string text = QUATELOR.Localization.NLocaleSystem.GetString("competition");
				foreach (UILabel title in titles)
				{
					title.text = text.ToUpper();
				}
			}
			// Corporate is tested before league id, so a corporate event with league id 0 gets
			// blue colors but the special-event title.
			if (_eventModel.IsCorporate)
			{
				SetColors(blueColor, blueColorAlpha);
				int labelIndex = 0;
				// The first label in each array gets only the outline effect color; later labels
				// also get the text color.
				foreach (UILabel title in titles)
				{
					title.effectColor = titleblueColor;
					if (labelIndex > 0)
					{
						title.color = titleblueColor;
					}
					labelIndex++;
				}
				labelIndex = 0;
				foreach (UILabel timer in timers)
				{
					timer.effectColor = titleblueColor;
					if (labelIndex > 0)
					{
						timer.color = titleblueColor;
					}
					labelIndex++;
				}
			}
			else if (_eventModel.LeagueId == 0)
			{
				SetColors(goldColor, goldColorAlpha);
				int labelIndex = 0;
				foreach (UILabel title in titles)
				{
					title.effectColor = titlegoldColor;
					if (labelIndex > 0)
					{
						title.color = titlegoldColor;
					}
					labelIndex++;
				}
				labelIndex = 0;
				foreach (UILabel timer in timers)
				{
					timer.effectColor = titlegoldColor;
					if (labelIndex > 0)
					{
						timer.color = titlegoldColor;
					}
					labelIndex++;
				}
			}
			else
			{
				SetColors(greenColor, greenColorAlpha);
				int labelIndex = 0;
				foreach (UILabel title in titles)
				{
					title.effectColor = titlegreenColor;
					if (labelIndex > 0)
					{
						title.color = titlegreenColor;
					}
					labelIndex++;
				}
				labelIndex = 0;
				foreach (UILabel timer in timers)
				{
					timer.effectColor = titlegreenColor;
					if (labelIndex > 0)
					{
						timer.color = titlegreenColor;
					}
					labelIndex++;
				}
			}
		}
		else
		{
			banner.gameObject.SetActive(value: false);
			mainHologram.sprite = null;
			_countSize = 0;
		}
	}

	/// <summary>
	/// Glows take the translucent color on both shader slots. Building lights take the solid color
	/// as main and the translucent one as tint, and the hologram's bevel and line tints take the
	/// solid color. Renderer.material yields a per-renderer material instance, so other objects
	/// sharing the asset keep their colors.
	/// </summary>
	private void SetColors(Color color, Color alphaColor)
	{
		foreach (Renderer renderer in glows)
		{
			renderer.material.SetColor("_Color", alphaColor);
			renderer.material.SetColor("_TintColor", alphaColor);
		}
		foreach (Renderer buildingLight in _buildingLights)
		{
			buildingLight.material.SetColor("_Color", color);
			buildingLight.material.SetColor("_TintColor", alphaColor);
		}
		mainHologram.material.SetColor("_BevelColorTint", color);
		mainHologram.material.SetColor("_LinesColorTint", color);
	}
}
