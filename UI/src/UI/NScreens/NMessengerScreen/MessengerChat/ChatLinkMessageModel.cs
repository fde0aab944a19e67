/*
 * Parses and holds the data of a chat link message. A link is serialized as a fixed prefix
 * followed by JSON of a LinkMessage. ChatLinkMessageModel.TryInit parses the text, keeps the
 * message and starts the inherited event monitoring through InitInternal, and Uninit stops it.
 * LinkMessage builds the payload from a GalaxyEntity and turns it back into text with ToString.
 */
using Client.Helpers;
using Client.Monitors;
using Core;
using Game.GlobalMode.Objects.Entities;
using SA.Messenger.Models;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UI.Helpers;
using UI.NStandalones;
using UnityEngine;

namespace UI.NScreens.NMessengerScreen.MessengerChat
{
    public class ChatLinkMessageModel : MessengerEventsMonitor
    {
        public BasicContact SenderContact;
        public MapEntity LinkedEntity;
        public BasicContact LinkedEntityOwnerContact;
        private string _cachedLinkJson;

        public bool StillExists { get; private set; }


        public string SpriteName => LinkMessage.SpriteName;

        /// <summary>
        /// An OwnerUserId of -1 marks an NPC owner, as set by the GalaxyEntity constructor below.
        /// </summary>
        public bool IsPlayersEntity => LinkMessage.OwnerUserId != -1;
        public string Owner => LinkMessage.Owner;
        public PlanetId PlanetId => LinkMessage.PlanetId;


        public ChatListController.Message Message;
        public LinkMessage LinkMessage { get; private set; }


        public bool TryInit(ChatListController.Message message)
        {
            // LinkMessage is overwritten even on failure, so after a false return it is null while
            // Message still holds the previous message.
            LinkMessage = ChatHelper.TryParseLinkMessage(message.MessageText);
            if (LinkMessage == null)
            {
                return false;
            }

            Message = message;
            // Monitoring starts only for messages that parsed successfully.
            InitInternal();
            return true;
        }

        public void Uninit()
        {
            UninitInternal();
        }
    }

    public class LinkMessage
    {
        public const string LinkPrefix = "œ╘";

        public string SpriteName;
        public string Owner;
        public string EntityName;
        public long EntityPower;
        public int OwnerUserId;

        public PlanetId PlanetId;

        public LinkMessage()
        {

        }

        /// <summary>
        /// For NPC entities the owner text gets the station level appended, so "Pirates" at level 5
        /// becomes "Pirates 5". Any entity with IsNpc set must be an NpcStation, or the cast throws
        /// InvalidCastException.
        /// </summary>
        public LinkMessage(GalaxyEntity targetEntity)
        {
            SpriteName = CommonUIHelpers.GetGalaxyEntitySpriteName(targetEntity);
            EntityName = targetEntity.Name;
            string owner = targetEntity.UserName;
            if (targetEntity.IsNpc)
            {
                var station = (NpcStation)targetEntity;
                owner += " " + station.Level;
                OwnerUserId = -1;
            }
            else
            {
                OwnerUserId = targetEntity.UserId;
            }
            Owner = owner;
            PlanetId = targetEntity.Id;
            EntityPower = targetEntity.UserPower;

        }
        public override string ToString()
        {
            // Newtonsoft serializes the public fields here, so any new public field also ends up
            // in the sent text.
            return LinkPrefix + Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    }
}
