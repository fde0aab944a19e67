/*
 * Front end of the tutorial overlay. Each Show or Update call initialises the darkness and popup
 * once, records the alpha and forwards the call to them. The tap callback set by ShowPopup or
 * ShowBlockingDarkness fires on every frame where the first touch ends, until HideAll clears it.
 * ShowDarknessFor leaves that callback as it is and hands its own callback to the darkness
 * instead.
 */
using System;
using UnityEngine;

namespace QUATELOR.Widgets.Deprecated.NTutorial
{
	public class NTutorialComponent : MonoBehaviour
	{
		public NTutorialDarkness tutorialDarkness;
		public NTutorialPopup tutorialPopup;
		public float Alpha {get;private set;}

		private bool isInited = false;
		
		private Action tapCallback;
		
		void Awake()
		{
			// Starts with both overlays hidden and no tap callback set.
			HideAll();
		}
		
		// Update is called once per frame
		void Update () 
		{
			if(isTouchEnd)
			{
				if(tapCallback!=null)
					tapCallback();
			}
		}

		public void UpdateDarknessAlpha(float alpha)
		{
			InitIfNotYet();
			
			Alpha = alpha;
			tutorialDarkness.UpdateDarknessAlpha(alpha);
		}

		public void ShowPopup(string text,float alpha,Action tapCallback)
		{
			InitIfNotYet();
			
			Alpha = alpha;
			tutorialDarkness.ShowDarknessForPopup(alpha);
			tutorialPopup.Show(text);
			this.tapCallback = tapCallback;
		}
		
		public void ShowBlockingDarkness(float alpha,Action tapCallback)
		{
			InitIfNotYet();
			
			Alpha = alpha;
			tutorialDarkness.ShowDarknessForPopup(alpha);
			this.tapCallback = tapCallback;
		}		
		
		public void ShowDarknessFor(UIRect uiRect,float alpha,float gapCoef, Action Callback)
		{
			InitIfNotYet();
			
			Alpha = alpha;
			tutorialDarkness.ShowDarknessFor(uiRect,alpha,gapCoef, Callback);			
		}
		
		public void HideAll()
		{
			tutorialDarkness.HideDarkness();
			
			tutorialPopup.Hide();
			
			tapCallback = null;
		}

		private void InitIfNotYet()
		{
			if (isInited == false)
			{
				tutorialDarkness.InitIfNotYet();
				tutorialPopup.InitIfNotYet();
				isInited = true;
			}
		}
		
		private bool isTouchEnd {
			get { return (Input.touchCount > 0 ) && (Input.GetTouch(0).phase == TouchPhase.Ended); }
		}
	}
}
