/*
 * Shows or hides a warning label whose text comes from a locale key picked by the Message value
 * passed to Setup.
 */
namespace UI.NScreens.EventsScreen
{
	using System;
	using Client;
	using QUATELOR.Localization;
	using QUATELOR.Widgets;
	using UnityEngine;

	public class EventsRewardsParticipationWarningWidget : MonoBehaviour
	{
		#region  --Fields-----------------------------


		/// <summary>
		/// Public so other code can reach this follow component; it is not used inside this class.
		/// </summary>
		public SizePositionAnimatedFollowWidgetComponent FollowWidget;


		[SerializeField]
		private UILabel _warningLabel;


		public enum Message
		{
			None,
			NotInCorporation,
			NotInLeague
		}


		#endregion


		/// <summary>
		/// None hides the widget; any other value not handled below throws.
		/// </summary>
		public void Setup(Message message = Message.None)
		{
			var isShown = message != Message.None;
			// Deactivation happens before the early return, so a hidden widget keeps its last
			// text.
			this.gameObject.SetActive(isShown);
			if (!isShown)
				return;
			var messageId = string.Empty;
			switch (message)
			{
				case Message.NotInCorporation:
					messageId = "events_participationwarning_notincorporation";
					break;
				case Message.NotInLeague:
					messageId = "events_participationwarning_notinleague";
					break;
				default:
					// Reached only for Message values other than the two handled ones, such as an
					// out-of-range cast integer.
					throw new ArgumentOutOfRangeException("message", message, null);
			}
			this._warningLabel.text = NLocaleSystem.GetString(messageId);
		}
	}
}
