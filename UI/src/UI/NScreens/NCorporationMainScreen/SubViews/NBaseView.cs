using QUATELOR.Common.Helpers;
using UnityEngine;

namespace UI.NScreens.NCorporationMainScreen.SubViews {
	/// <summary>
	/// Базовый View - ответственный за View объекты Представлениями 
	/// </summary>
	public class NBaseView:MonoBehaviour {

		/// <summary>
		/// Реаизуйте в наследнике
		/// </summary>
		public virtual void Init() {

		}

		/// <summary>
		/// Реаизуйте в наследнике
		/// </summary>
		public virtual void Uninit() {

		}

	}
}
