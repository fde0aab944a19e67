namespace UI.NScreens.NCorporationMainScreen.ViewModel {

	/// <summary>
	/// Контейнер view моделей экрана Корпорации - для отдельных праметров каждого вида
	/// </summary>
	public sealed class CorporationCombinedViewModel {

		/// <summary>
		/// Состав игроков
		/// </summary>
		public CorporationMembersCollection Members;

		/// <summary>
		/// Детальная информация
		/// </summary>
		public CorporationShortViewModel Details;

		/// <summary>
		/// Details is given the member collection, so both views share one member source.
		/// </summary>
		public CorporationCombinedViewModel() {
			Members = new CorporationMembersCollection();
			Details = new CorporationShortViewModel(Members);
		}

	}
}
