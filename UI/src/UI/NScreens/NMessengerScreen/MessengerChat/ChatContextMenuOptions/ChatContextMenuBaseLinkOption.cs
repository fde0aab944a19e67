/*
 * Base for options that act on a ChatLinkMessageModel. The sealed Setup casts the model and
 * forwards it to a typed hook that subclasses may override.
 */
namespace UI.NScreens.NMessengerScreen.MessengerChat.ChatContextMenuOptions
{
    using UI.NStandalones;

    public abstract class ChatContextMenuBaseLinkOption : BaseContextMenuOption
    {
        protected ChatLinkMessageModel _linkMessageModel;

        public sealed override void Setup(object model)
        {
            _linkMessageModel = model as ChatLinkMessageModel;
            // Any other model leaves _linkMessageModel null and skips the typed hook.
            if (_linkMessageModel == null) return;
            Setup(_linkMessageModel);
        }

        protected virtual void Setup(ChatLinkMessageModel linkMessageModel)
        {
        }
    }
}
