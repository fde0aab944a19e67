/*
 * Turns the group chat models into the tab's list. Setup copies and sorts them, puts them into a
 * list source, and activates a wrap-content bridge that binds NMessengerChannelListItem rows to
 * them, with this tab as the rows' parent.
 */
using System.Collections.Generic;
using QUATELOR.Widgets.WrapContent;
using QUATELOR.Widgets.WrapContent.NWrapContentBridge;
using UI.NScreens.NMessengerScreen.Model;
using UnityEngine;

namespace UI.NScreens.NMessengerScreen
{
    /// <summary>
    /// The group chats tab of the messenger screen: a wrapped list of channel rows.
    /// </summary>
    public class NMessengerScreenChannelsTab : MonoBehaviour, IListItemParent
    {
        [SerializeField] private NWrapContentContext _wrapContext;

        private readonly MessengerListSource<MessengerScreenChatChannelModel> _source = new MessengerListSource<MessengerScreenChatChannelModel>();
        private NWrapContentBridge<NMessengerChannelListItem, MessengerScreenChatChannelModel, NMessengerScreenChannelsTab> _bridge;

        public void Setup(IEnumerable<MessengerScreenChatChannelModel> channels)
        {
            // Sorting a fresh copy leaves the caller's collection in its own order; the order
            // comes from ChatHelper.SortChannels.
            var sorted = new List<MessengerScreenChatChannelModel>(channels);
            sorted.Sort(Client.Helpers.ChatHelper.SortChannels);
            _source.Set(sorted);

            // The bridge is made on the first Setup and reactivated with the refilled source on
            // later calls. Deactivate before any Setup does nothing.
            if (_bridge == null)
            {
                _bridge = new NWrapContentBridge<NMessengerChannelListItem, MessengerScreenChatChannelModel, NMessengerScreenChannelsTab>(_wrapContext, this);
            }

            _bridge.Activate(_source);
        }

        public void Deactivate()
        {
            if (_bridge != null)
            {
                _bridge.Deactivate();
            }
        }
    }
}
