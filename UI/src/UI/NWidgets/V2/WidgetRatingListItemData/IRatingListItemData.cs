/*
 * Poolable data contract for one rating list row, which can be a corporation entry: rank, rating
 * change, points, top-three and current-entity flags, texts with colors, and clickability.
 */
using QUATELOR.Common.Pools;
using SA.Shared.Logic.Storable.Corporations;
using UnityEngine;
using UI.NScreens.LeagueScreen.Widgets;

namespace UI.NWidgets.V2.WidgetRatingListItemData
{
	public interface IRatingListItemData : IDataPoolable
	{
		/// <summary>
		/// Each click method below pairs with one of these triggers; icon and info clicks also pass
		/// a Transform marker.
		/// </summary>
		EventTrigger<IRatingListItemData> OnClicked { get; }
		EventTrigger<IRatingListItemData, Transform> OnIconClicked { get; }
		EventTrigger<IRatingListItemData, Transform> OnInfoClicked { get; }

		bool IsCorporation { get; }
		int Id { get; }
		IPublicCorporationInfo CorporationInfo { get; }
		bool IsTop3 { get; }
		int Rating { get; }
		int RatingChange { get; }
		long Points { get; }
		bool IsCurrentEntity { get; }
		string RatingText { get; }
		Color RatingTextColor { get; }

		string InfoTextBottom { get; }
		string InfoTextTop { get; }
		Color InfoTextColorBottom { get; }
		Color InfoTextColorTop { get; }

		bool HasLongPointsValue { get; }
		bool IsClickable { get; }

		void Clicked();
		void IconClicked(Transform marker);
		void InfoClicked(Transform marker);
		/// <summary>
		/// Lets the row fill a league entity icon widget.
		/// </summary>
		void SetupIcon(LeagueEntityIconWidget iconWidget);
	}
}
