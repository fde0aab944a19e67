using UnityEngine;

/// <summary>
/// Example script showing how to select a language from a UIPopupList.
/// </summary>

[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Awake ()
	{
		mList = GetComponent<UIPopupList>();
		// Filled in Awake, so the list holds items before Start attaches the handler.
		Refresh();
	}

	void Start ()
	{
		// UIPopupList.current is the list raising the change.
		EventDelegate.Add(mList.onChange, delegate() { Localization.language = UIPopupList.current.value; });
	}

	// Borrowed from the Localization script
	public void Refresh ()
	{
		if (mList != null && Localization.knownLanguages != null)
		{
			// Clearing first keeps repeated calls from duplicating entries.
			mList.Clear();

			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
			{
				mList.items.Add(Localization.knownLanguages[i]);
			}

			// Set after the items exist, so the active language shows as selected.
			mList.value = Localization.language;
		}
	}
}
