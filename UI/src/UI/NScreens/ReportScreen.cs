/*
 * Unity screen of type Report. It keeps the top background hidden while show and hide transitions
 * run, and turns it on only once showing has finished. Hiding also stops the report view's
 * effects.
 */
using QUATELOR.Navigation;
using QUATELOR.Screens;
using UI.NScreens.NReportScreen;
using UnityEngine;
using Client.Wrappers.Tutorial;

namespace UI.NScreens
{
	public class ReportScreen : QUATELORScreenMVVM<ReportScreenView, NReportScreenParameters>, IFunctionOwner, IScreenRouteOwner
	{
		[SerializeField]
		private GameObject _topBackground;

		public override ScreenType ScreenType
		{
			get
			{ 
				return ScreenType.Report;
			}
		}

		/// <summary>
		/// Each call adds another TutorialUITag to every drag-scroll view under the screen,
		/// including inactive ones not found.
		/// </summary>
		public void AddTutorialTags()
		{
			UIDragScrollView[] Scrolls = GetComponentsInChildren<UIDragScrollView>();

			foreach (var item in Scrolls)
			{
				item.gameObject.AddComponent<TutorialUITag>().TagID = "Tutorial";
			}
		}

		protected override void ScreenShowStarted()
		{
			base.ScreenShowStarted();
			_topBackground.SetActive(false);
		}

		protected override void ScreenShowFinished()
		{
			base.ScreenShowFinished();
			_topBackground.SetActive(true);
		}

		protected override void ScreenHideStarted()
		{
			base.ScreenHideStarted();
			_topBackground.SetActive(false);
			ScreenView.HideFx();
		}
	}
}
