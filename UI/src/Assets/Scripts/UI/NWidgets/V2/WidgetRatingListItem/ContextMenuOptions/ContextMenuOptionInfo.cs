/*
 * Builds, for one rating-list row, the flags that context-menu options read to decide whether they
 * apply: whether the row is a corporation, whether it is the current user, and whether that user
 * shares the current user's corporation or leads it. Both constructors compute the same flags. The
 * first takes list item data and an explicit user. The second takes league entity info and reads
 * the user from the GameClient singleton. Option classes receive an instance through Setup and
 * only read its public fields afterwards.
 */
namespace Assets.Scripts.UI.NWidgets.V2.WidgetRatingListItem.ContextMenuOptions {
    using global::UI.NScreens.LeagueScreen.Model;
    using SA.Shared.Logic;
    using SA.Shared.Logic.Storable.Corporations;
    using SA.Shared.Logic.Modules.UserLogic;

    public class ContextMenuOptionInfo {
        public bool IsCorporation;
        public bool IsSelf;
        public int UserOrCorpId;
        public bool IsCorporationMember;
        public bool IsLeader;

        public ContextMenuOptionInfo(bool isCorporation, User user, global::UI.NWidgets.V2.WidgetRatingListItemData.IRatingListItemData itemData) {
            var corpModule = user.Corporations;
            var myCorp = corpModule.InCorporation;
            // Membership can only be true for user rows that carry corporation info, so
            // corporation rows and unaffiliated players are never flagged as members.
            var togglePossibleCorp = !isCorporation && itemData.CorporationInfo != null;

            IsCorporation = isCorporation;
            UserOrCorpId = itemData.Id;
            IsSelf = !isCorporation && UserOrCorpId == user.Id;
            // The row is a member only when the current user is in a corporation and both
            // corporation ids match; the && chain stops before reading CorporationInfo when it is
            // null.
            IsCorporationMember = togglePossibleCorp && myCorp && corpModule.CorporationId == itemData.CorporationInfo.CorporationId;
            // Compares the corporation's LeaderId with the row's id, so this flags the row's user
            // as leader of the current user's corporation, not the current user.
            IsLeader = IsCorporationMember && corpModule.LeaderId == UserOrCorpId;
        }

        public ContextMenuOptionInfo(LeagueEntityInfo leagueEntityInfo) {
            var isCorporation = leagueEntityInfo.IsCorporation;
            // The current user is read from the GameClient singleton here rather than passed in,
            // so this constructor needs the client to be initialised.
            var user = GameClient.Instance.User;
            var corporationInfo = leagueEntityInfo.CorporationInfo;
            var corpModule = user.Corporations;
            var myCorp = corpModule.InCorporation;
            var togglePossibleCorp = !isCorporation && corporationInfo != null;

            IsCorporation = isCorporation;
            UserOrCorpId = leagueEntityInfo.Id;
            IsSelf = !isCorporation && UserOrCorpId == user.Id;
            IsCorporationMember = togglePossibleCorp && myCorp && corpModule.CorporationId == corporationInfo.CorporationId;
            IsLeader = IsCorporationMember && corpModule.LeaderId == UserOrCorpId;
        }
    }
}
