/*
 * Lets a moderator ban a contact through the commander. When the server confirms, it posts a
 * localized announcement with the ban's approximate remaining time to the world chat group.
 */
namespace Client.Wrappers
{
	using QUATELOR.Localization;

	using SA.Messenger.Models;
	using SA.Shared.Logic.Modules.UserLogic;

	public class ClientBanFacade : ClientBase
	{
		/// <summary>
		/// Выдает бан пользователю
		/// </summary>
		/// <param name="contactId">ID контакта</param>
		/// <param name="forMinutes">Время</param>
		public void BanUser(long contactId, int forMinutes)
		{
			var client = GameClient.Instance;
			// Nothing is sent unless a client exists and the user's rights include the
			// ModeratorOrAdministrator flag.
			if (client == null || !client.User.Rights.HasFlag(UserRights.ModeratorOrAdministrator))
			{
				return;
			}

			var messenger = GameClient.Instance.ClientMessenger;

			client.Commander.BanUser(contactId, forMinutes, result =>
				{
					if (result.Failure)
					{
						return;
					}

					ContactDetails contact = result.Data;
					if (contact == null)
					{
						return;
					}

					// The remaining ban time is measured from the shared clock. For example, if
					// BannedTill is 30 minutes ahead, the span is about 30 minutes.
					var time = (contact.BannedTill - SA.Common.SharedProviders.SharedTime.Instance.Now);
					string banTimeSpan = NLocaleSystem.GetTimeSpanApproximationString(time);
					// An empty approximation string means no announcement is posted.
					if (string.IsNullOrEmpty(banTimeSpan))
					{
						return;
					}

					messenger.Transport.PostToGroup(
						string.Format(NLocaleSystem.GetString("user_banned"), contact.Nickname, banTimeSpan),
						messenger.Transport.GetGroup("WORLD_GROUP").GroupId);
				}
			);
		}
	}
}
