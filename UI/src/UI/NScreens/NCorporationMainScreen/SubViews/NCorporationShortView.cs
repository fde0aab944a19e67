/*
 * Base for the corporation screen tiles: Init hooks Clicked to the optional main button without
 * adding it twice, and Uninit removes it. SetLocked shows the locked widget and makes the base
 * Clicked show the coming-soon notice. Subclasses call base.Clicked and then run their own action.
 */
using UnityEngine;
using QUATELOR;
using QUATELOR.Localization;
using UI.NWidgets;
using Core;
using Core.Utilities.Extensions;

namespace UI.NScreens.NCorporationMainScreen.SubViews {
	/// <summary>
	/// Контроллер View для отображения вьюх "подблоков" на экране Корпорации
	/// </summary>
	public class NCorporationShortView:NBaseView {

		[SerializeField] protected UIWidget LockedWidget;

		[SerializeField] protected UIButton MainButton;


		private bool _implemented = true;

		public override void Init() {
			base.Init();

			if(MainButton!=null) {
				MainButton.onClick.AddIfNotPresent(Clicked);
			}
		}

		public override void Uninit() {

			if(MainButton!=null) {
				MainButton.onClick.RemoveIfPresent(Clicked);
			}
			
			base.Uninit();
		}

		protected virtual void Clicked() {
			if(!_implemented) {
				MainApplication.Instance.MainVersioning.ShowComingSoon();
			}
		}

		/// <summary>
		/// Обозначить View как заблокированную
		/// </summary>
		public void SetLocked() {
			_implemented = false;
			if(LockedWidget != null) {
				LockedWidget.gameObject.SetActive(true);
			}
		}
	}
}
