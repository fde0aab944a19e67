using System;
using SA.Shared.Logic.Transferable.Corporations;

namespace UI.NScreens.NCorporationMainScreen.ViewModel {

	/// <summary>
	/// View Model полной информации об игроке в Корпорации - для показа на экранах корпорации
	/// </summary>
	public class CorporationMemberFullViewModel {


		/// <summary>
		/// Детальная информация об игроке в Корпорации
		/// </summary>
		public CorporationMemberInfo Info;

		private string _name;

		/// <summary>
		/// Имя игрока
		/// </summary>
		public string Name {
			get {
				return _name;
			}
			set {
				_name = value;
				// Listeners are only notified when the name is set, not when it is first read.
				if(this.OnNameChanged != null) {
					OnNameChanged(_name);
				}
			}
		}

		public event Action<string> OnNameChanged;

	}
}
