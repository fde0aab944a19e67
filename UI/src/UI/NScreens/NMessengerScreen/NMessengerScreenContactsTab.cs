using System.Collections.Generic;
using System.Linq;
using QUATELOR.Widgets.WrapContent;
using QUATELOR.Widgets.WrapContent.NWrapContentBridge;
using UI.NScreens.NMessengerScreen.Model;
using UnityEngine;

namespace UI.NScreens.NMessengerScreen
{
    /// <summary>
    /// The friends tab of the messenger screen: a wrapped list whose first row is the find-a-friend entry (a null
    /// model), followed by the private chats, latest message first.
    /// </summary>
    public class NMessengerScreenContactsTab : MonoBehaviour, IListItemParent
    {
        [SerializeField] private NWrapContentContext _wrapContext;

        private readonly MessengerListSource<MessengerScreenChatContactModel> _source = new MessengerListSource<MessengerScreenChatContactModel>();
        private NWrapContentBridge<NMessengerContactListItem, MessengerScreenChatContactModel, NMessengerScreenContactsTab> _bridge;

        public void Setup(IEnumerable<MessengerScreenChatContactModel> contacts)
        {
            var rows = new List<MessengerScreenChatContactModel> { null };
            rows.AddRange(contacts.OrderByDescending(c => c.LastMessage != null ? c.LastMessage.DateTime : System.DateTime.MinValue));
            _source.Set(rows);

            if (_bridge == null)
            {
                _bridge = new NWrapContentBridge<NMessengerContactListItem, MessengerScreenChatContactModel, NMessengerScreenContactsTab>(_wrapContext, this);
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
