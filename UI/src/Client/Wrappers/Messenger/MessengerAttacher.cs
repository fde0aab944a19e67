/*
 * Connects a user to the messenger transport and keeps retrying until it succeeds. Init stores the
 * user and sets the status to Detached. AttachMessenger sends an asynchronous attach request for
 * the user's id. On success it tears down any previous transport, builds and subscribes a new
 * Messenger, sets Success and publishes OnTransportAttached; on failure it sets Failed. Update
 * runs at most every 30 seconds and retries attaching while the status is not Success.
 * DetachMessenger unsubscribes and drops the transport. AttachMessenger sends nothing until Init
 * has supplied a user.
 */
using System;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Messenger.Client;
using UnityEngine;

using SA.Messenger.Models;

namespace Client.Wrappers.Messenger
{
    public sealed class MessengerAttacher
    {
        public EventTrigger<IMessenger> OnTransportAttached = new EventTrigger<IMessenger>();
        public EventTrigger OnTransportDettached = new EventTrigger();

        private SA.Messenger.Client.Messenger _messenger;
        /// <summary>
        /// Starts at construction time, so the first retry in Update comes a full period after the
        /// attacher is created.
        /// </summary>
        private float _lastTimeCheck = UnityEngine.Time.time;

        private const float PeriodToCheck = 30f;
        /// <summary>
        /// Passed unchanged to each new Messenger's constructor.
        /// </summary>
        private const int CacheSize = 50;

        private AttachProcessStatus _status;
        private int _messengerProfileId;
        private User _user;
        private EventManager _eventManager;

        public MessengerAttacher(EventManager eventManager)
        {
            _eventManager = eventManager;
        }
        
        public AttachProcessStatus Status
        {
            get => _status;
            // Logs only when the status changes, but always assigns.
            private set
            {
                if (_status != value)
                {
                    Debug.LogWarning("MESSENGER STATUS IS: " + value);
                }
                _status = value;
            }
        }
        
        public IMessenger Transport => _messenger;

        /// <summary>
        /// Initialization
        /// </summary>
        public void Init(User user)
        {
            Status = AttachProcessStatus.Detached;
            _user = user;
        }

        /// <summary>
        /// Attaching to Messenger
        /// </summary>
        public void AttachMessenger()
        {
            // Only Success short-circuits, so a call made while Waiting or Failed sends another
            // attach request.
            if (Status == AttachProcessStatus.Success)
            {
                return;
            }

            Status = AttachProcessStatus.Waiting;

            // Without a user the status stays Waiting. Update will not retry either, because it
            // also requires a user.
            if (_user == null)
            {
                return;
            }

            _messengerProfileId = _user.Id;
            // Built before the asynchronous call, so the prefs keep the profile id that was
            // current when the request was sent.
            var prefs = new MessengerPrefs(_messengerProfileId);

            _eventManager.AttachMessenger(_messengerProfileId.ToString(), result =>
            {
                if (result.Succeed)
                {
                    // A re-attach first unsubscribes the old transport and publishes the detach
                    // event. Listeners therefore see a detach before the new attach.
                    _messenger?.Unsubscribe();
                    OnTransportDettached.Publish();

                    var details = result.Value;
                    var messenger = new SA.Messenger.Client.Messenger(prefs, CacheSize, details.Details, details.FriendsOnlineStatus, _eventManager);
                    messenger.Subscribe();
                    
                    _messenger = messenger;
                    Status = AttachProcessStatus.Success;

                    uLogger.Log("Messenger attached. Contact Id: " + result.Value.Details.ContactId, uLogLevel.Log);
                    OnTransportAttached.Publish(Transport);
                }
                else
                {
                    Status = AttachProcessStatus.Failed;
                    uLogger.Log("Messenger attaching failed: " + result.Error, uLogLevel.Error);
                }
            });
        }

        /// <summary>
        /// Detaching from messenger
        /// </summary>
        public void DetachMessenger()
        {
            if (Status == AttachProcessStatus.Detached)
            {
                return;
            }

            Status = AttachProcessStatus.Detached;

            // Reached when the status was Waiting, Failed or Success without a transport. The
            // detach event is published anyway.
            if (_messenger == null)
            {
                uLogger.LogWarning("Trying to unsubscribe when Messenger is NULL");
            }
            _messenger?.Unsubscribe();
            OnTransportDettached.Publish();
            _messenger = null;
        }

        /// <summary>
        /// Update
        /// </summary>
        public void Update()
        {
            // Throttle based on Time.time. For example, if the last check was at 100 s, every call
            // before 130 s returns here.
            if (Time.time - _lastTimeCheck < PeriodToCheck)
            {
                return;
            }
            
            _lastTimeCheck = Time.time;

            if (Status == AttachProcessStatus.Success)
            {
                return;
            }

            // Retries only for a user with a custom name and a positive contact id.
            if (_user != null && _user.CustomNameEntered && _user.ContactId > 0)
            {
                uLogger.Log("Client messenger reconnect attempt");
                try
                {
                    AttachMessenger();
                }
                catch (Exception e)
                {
                    uLogger.Log("Messenger reattach exception: " + e, uLogLevel.Error);
                }
            }
        }
    }
}
