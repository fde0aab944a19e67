using Client;
using static Client.Wrappers.ClientEventsStore;
using Core;
using Game.Common.Visual;
using SA.Common.Resources;
using System;
using UI.NScreens.EventsScreen;
using UnityEngine;

/// <summary>
/// Shows a hologram banner for the current event, with its art, countdown, title and a colour
/// scheme picked by event type.
/// </summary>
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

	private EventModelSource evntModel;

	private int _countSize;

	private void Start()
	{
		banner.gameObject.SetActive(value: false);
		mainHologram.sprite = null;
	}

	private void OnEnable()
	{
		// Asks the store to refresh so CurrentEvents is current when the banner next updates.
		GameClient.Instance.EventsStore.RefreshEvents();
	}

	/// <summary>
	/// Picks the event with the least remaining time, where remaining = start - server time +
	/// duration. Example: start in 10 min with a 60 min duration leaves 70 min. A model that has
	/// already ended is cleared.
	/// </summary>
	private void GetEventModel()
	{
		if (GameClient.Instance != null && GameClient.Instance.EventsStore.CurrentEvents.Count > 0)
		{
			for (int i = 0; i < GameClient.Instance.EventsStore.CurrentEvents.Count; i++)
			{
				if (evntModel == null)
				{
					evntModel = GameClient.Instance.EventsStore.CurrentEvents[i];
					continue;
				}
				EventModelSource eventModelSource = GameClient.Instance.EventsStore.CurrentEvents[i];
				TimeSpan timeSpan = evntModel.StartTime - MainApplication.Instance.CachedServerTime + evntModel.Duration;
				double remaining = (eventModelSource.StartTime - MainApplication.Instance.CachedServerTime + eventModelSource.Duration).TotalSeconds;
				if (remaining > 0.0 && (remaining < timeSpan.TotalSeconds || timeSpan.TotalSeconds <= 0.0))
				{
					evntModel = eventModelSource;
				}
			}
		}
		else
		{
			evntModel = null;
		}
		// Remaining time of zero or less means the event is over, so no banner is shown.
		if (evntModel != null && (evntModel.StartTime - MainApplication.Instance.CachedServerTime + evntModel.Duration).TotalSeconds <= 0.0)
		{
			evntModel = null;
		}
	}

	private void LoadBanner()
	{
		// Loads the art only once per event display. Update clears the sprite when the event goes
		// away, and that allows a fresh load.
		if (mainHologram.sprite != null || SA.Resources.ResourceStorage.Instance == null)
		{
			return;
		}
		_countSize++;
		// The art path depends on current, league, corporate and event type, so the sprite matches
		// the event's category.
		ResourcesAwaiter.Instance.GetResource(EventsScreen.EventArtPath(evntModel.IsCurrent, evntModel.LeagueId != 0, evntModel.IsCorporate, evntModel.Params.Type.ToString()), delegate(IResource<Sprite> eventArt)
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
		// Runs every 20th frame to limit the cost of event lookup and label updates.
		if (Time.frameCount % 20 != 0 || GameClient.Instance == null)
		{
			return;
		}
		GetEventModel();
		if (GameClient.Instance.EventsStore.CurrentEvents.Count > 0 && evntModel != null)
		{
			LoadBanner();
			banner.gameObject.SetActive(value: true);
			UILabel[] array = timers;
			foreach (UILabel uILabel in array)
			{
				TimeSpan t = evntModel.StartTime - MainApplication.Instance.CachedServerTime + evntModel.Duration;
				uILabel.text = QUATELOR.Common.TimeFormatHelper.ApplyFormatTime(t, QUATELOR.Common.Helpers.NFormatHelperEnums.ValueFormatTime.Process);
			}
			if (evntModel.LeagueId == 0)
			{
				string text = QUATELOR.Localization.NLocaleSystem.GetString("events_special");
				UILabel[] array2 = titles;
				foreach (UILabel uILabel2 in array2)
				{
					uILabel2.text = text.ToUpper();
				}
			}
			else
			{
				string text = QUATELOR.Localization.NLocaleSystem.GetString("competition");
				UILabel[] array3 = titles;
				foreach (UILabel uILabel3 in array3)
				{
					uILabel3.text = text.ToUpper();
				}
			}
			// The colour scheme goes by priority: corporate is blue, then non-league is gold, then
			// league is green.
			if (evntModel.IsCorporate)
			{
				SetColors(blueColor, blueColorAlpha);
				int num = 0;
				UILabel[] array4 = titles;
				foreach (UILabel uILabel4 in array4)
				{
					uILabel4.effectColor = titleblueColor;
					// The first label in each array keeps its own main colour and gets only the
					// effect colour. Later labels get both.
					if (num > 0)
					{
						uILabel4.color = titleblueColor;
					}
					num++;
				}
				num = 0;
				UILabel[] array5 = timers;
				foreach (UILabel uILabel5 in array5)
				{
					uILabel5.effectColor = titleblueColor;
					if (num > 0)
					{
						uILabel5.color = titleblueColor;
					}
					num++;
				}
			}
			else if (evntModel.LeagueId == 0)
			{
				SetColors(goldColor, goldColorAlpha);
				int num2 = 0;
				UILabel[] array6 = titles;
				foreach (UILabel uILabel6 in array6)
				{
					uILabel6.effectColor = titlegoldColor;
					if (num2 > 0)
					{
						uILabel6.color = titlegoldColor;
					}
					num2++;
				}
				num2 = 0;
				UILabel[] array7 = timers;
				foreach (UILabel uILabel7 in array7)
				{
					uILabel7.effectColor = titlegoldColor;
					if (num2 > 0)
					{
						uILabel7.color = titlegoldColor;
					}
					num2++;
				}
			}
			else
			{
				SetColors(greenColor, greenColorAlpha);
				int num3 = 0;
				UILabel[] array8 = titles;
				foreach (UILabel uILabel8 in array8)
				{
					uILabel8.effectColor = titlegreenColor;
					if (num3 > 0)
					{
						uILabel8.color = titlegreenColor;
					}
					num3++;
				}
				num3 = 0;
				UILabel[] array9 = timers;
				foreach (UILabel uILabel9 in array9)
				{
					uILabel9.effectColor = titlegreenColor;
					if (num3 > 0)
					{
						uILabel9.color = titlegreenColor;
					}
					num3++;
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

	private void SetColors(Color color, Color alphaColor)
	{
		Renderer[] array = glows;
		foreach (Renderer renderer in array)
		{
			// The renderer.material accessor creates a per-renderer material instance, so these
			// colour changes do not affect other objects that share the material.
			renderer.material.SetColor("_Color", alphaColor);
			renderer.material.SetColor("_TintColor", alphaColor);
		}
		Renderer[] buildingLights = _buildingLights;
		foreach (Renderer renderer2 in buildingLights)
		{
			renderer2.material.SetColor("_Color", color);
			renderer2.material.SetColor("_TintColor", alphaColor);
		}
		mainHologram.material.SetColor("_BevelColorTint", color);
		mainHologram.material.SetColor("_LinesColorTint", color);
	}
}
