/*
 * Fetches one page of messages for a contact or channel and turns the reply into exactly one
 * success or failure callback. Execute picks the group or contact query from the storage type and
 * hands OnRequestCompleted to the messenger. If that reply has not already come back
 * synchronously, a five-second coroutine runs on the client's helper behaviour and reports failure
 * through OnTimeout. The shared _completed flag makes whichever path runs first the only one that
 * reaches a callback.
 */
using System.Collections;
using Comfort.Common;
using SA.Messenger.Client;
using SA.Messenger.Models;
using UnityEngine;

namespace Client.Wrappers.Messenger
{
    public class GroupMessagesRequestWrapper
    {
        private const int RequestTimeout = 5;

        private IMessenger _messenger;
        private long _contactId;
        private FindMessagesOptions _options;

        private Callback<Message[]> _successCallback;
        private System.Action _failCallback;

        private SessionStorageType _type;

        private bool _completed;

        public GroupMessagesRequestWrapper(SessionStorageType type, IMessenger messenger, long contactId, FindMessagesOptions options,
            Callback<Message[]> successCallback, System.Action failCallback)
        {
            _type = type;
            _messenger = messenger;
            _contactId = contactId;
            _options = options;
            _successCallback = successCallback;
            _failCallback = failCallback;
        }

        public void Execute()
        {
            if (_type == SessionStorageType.Channel)
            {
                _messenger.GetGroupMessages(_contactId, _options, OnRequestCompleted);
            }
            else
            {
                _messenger.GetContactMessages(_contactId, _options, OnRequestCompleted);
            }

            // A messenger that answers synchronously has already set _completed, so no timer is
            // started in that case.
            if (!_completed)
            {
                GameClient.Instance.HelperBehaviour.StartCoroutine(TimeoutCoroutine());
            }
        }

        private void OnRequestCompleted(Result<Message[]> result)
        {
            // Guards against a reply that arrives after the timeout has already reported failure.
            if (_completed)
            {
                return;
            }

            _completed = true;
            
            if (result.Succeed)
            {
                GameClient.Instance.HelperBehaviour.StopCoroutine(nameof(TimeoutCoroutine));
                _successCallback.Invoke(result);
            }
            else
            {
                // A timer left running after a failed reply still fires later, but OnTimeout then
                // returns early because _completed is set.
                _failCallback.Invoke();
            }
        }

        private void OnTimeout()
        {
            if (_completed)
            {
                return;
            }

            _completed = true;
            _failCallback.Invoke();
        }

        private IEnumerator TimeoutCoroutine()
        {
            yield return new WaitForSeconds(RequestTimeout);
            OnTimeout();
        }
    }
}
