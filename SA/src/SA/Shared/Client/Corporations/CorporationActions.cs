/*
 * Client-side entry point for corporation actions. Most methods forward straight to the
 * CorporationCommander, cached lookups go through the shared ClientCorporationStore, and rally
 * creation and joining are queued on the command processor. Member-only queries check membership
 * locally first and answer with Corporation_NotAMember without a server request. Commands that
 * change state notify the user's corporation event processor on success, before the caller's
 * callback runs. Applying to a corporation waits for both the server reply and the joined event
 * through a private helper.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JetBrains.Annotations;
using SA.Shared.Client.Commands;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Context;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.Corporations;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Transferable.Corporations;
using SA.Shared.Protocol;

namespace SA.Shared.Client.Corporations
{
    public sealed class CorporationActions : CorporationActionsBase
    {
        /// <summary>
        /// Used only by the rally commands.
        /// </summary>
        private readonly ICommandsProcessor _commandsProcessor;

        public CorporationActions(CorporationCommander corporationCommander, User user,
            ClientCorporationStore store, ICommandsProcessor commandsProcessor)
            : base(corporationCommander, user, store)
        {
            _commandsProcessor = commandsProcessor;
        }

        public void RequestSalary(VoidResultCallback callback)
        {
            CorporationCommander.RequestSalary(callback);
        }

        public void ValidateName([NotNull] string name, [NotNull] VoidResultCallback callback)
        {
            CorporationCommander.ValidateCorporationName(name, callback);
        }

        public void ValidateTag([NotNull] string tag, [NotNull] VoidResultCallback callback)
        {
            CorporationCommander.ValidateCorporationTag(tag, callback);
        }

        /// <summary>
        /// Makes the same commander call as GetTopCorporations.
        /// </summary>
        public void GetTopCorporation(PageInfo pageInfo, Action<IList<CorporationExtendedInfo>> callback)
        {
            CorporationCommander.GetTopCorporations(pageInfo, callback);
        }

        public void GetTopCorporations(PageInfo pageInfo, Action<IList<CorporationExtendedInfo>> callback)
        {
            CorporationCommander.GetTopCorporations(pageInfo, callback);
        }

        public void IsJoinOrCreateCorporationRewardReceived(DataResultCallback<bool> callback)
        {
            CorporationCommander.IsJoinOrCreateCorporationRewardReceived(callback);
        }

        public void FindRecommendedCorporations(RecommendedCorporationSearchInfo searchInfo, Action<IList<CorporationExtendedInfo>> callback)
        {
            CorporationCommander.FindRecommendedCorporations(searchInfo, callback);
        }

        public void FindCorporations(string searchString, PageInfo pageInfo, Action<IList<CorporationExtendedInfo>> callback)
        {
            CorporationCommander.FindCorporations(searchString, pageInfo, callback);
        }

        /// <summary>
        /// The lookup goes through the store, which was built with the cache timeout given to
        /// ClientCorporationSystem.
        /// </summary>
        public void GetCorporationInfo(int corpId, DataResultCallback<CorporationExtendedInfo> callback)
        {
            Store.GetCorporationInfo(corpId, callback);
        }

        public void GetOwnCorporationInfo(DataResultCallback<OwnCorporationExtendedInfo> callback)
        {
            Store.GetOwnCorporationInfo(callback);
        }

        public void GetCorporationMembers(DataResultCallback<ReadOnlyCollection<CorporationMemberInfo>> callback)
        {
            // The failed membership result goes straight to the callback, so the caller gets
            // Corporation_NotAMember in the same call with no store request.
            var result = IsMember();
            if (result.Failure)
            {
                callback?.Invoke(result);
                return;
            }

            Store.GetCorporationMembers(callback);
        }

        public void GetCorporationMember(int userId, DataResultCallback<CorporationMemberInfo> callback)
        {
            var result = IsMember();
            if (result.Failure)
            {
                callback?.Invoke(result);
                return;
            }

            Store.GetCorporationMember(userId, callback);
        }

        public void GetOwnCorporationMember(DataResultCallback<CorporationMemberInfo> callback)
        {
            // The user's own entry is looked up by the user's id, so the same membership check
            // applies.
            GetCorporationMember(User.Id, callback);
        }

        /// <param name="callback">
        ///     Возвращает ErrorCode.Corporation_AlreadyInAnotherCorporation если уже являетесь <see cref="CorporationMemberInfo"/>
        /// </param>
        public void ApplyToCorporation(int corpId, DataResultCallback<CorporationFinalApplicationResult> callback=null)
        {
            // The call is rejected locally when the user is already a member; the server is not
            // contacted and no helper is created.
            if (IsMember().Success)
            {
                callback?.Invoke(ErrorCode.Corporation_AlreadyInAnotherCorporation);
                return;
            }

            // The helper subscribes to the joined event in its constructor, before the command is
            // sent, so a joined event that arrives before the server reply is not missed.
            var corporationApplicationHelper = new CorporationApplicationHelper(User, result =>
            {
                if (result.Success)
                {
                    // Only a request that needs approval is passed to the event processor. The
                    // caller's callback is reached on both success and failure.
                    if (result.Data.RequiresRequestApproval)
                    {
                        EventProcessor.OnRequestCreated(result.Data.ApplicationRequest);
                    }
                }

                callback?.Invoke(result);
            });

            CorporationCommander.ApplyToCorporation(corpId, corporationApplicationHelper.OnApplicationCallback);
        }

        public void CancelRequest(int corpId,
                                  DataResultCallback<BasicCorporationInfo> callback)
        {
            // The event processor hears of the cancel only on success, and before the caller's
            // callback runs.
            CorporationCommander.CancelRequest(corpId, result =>
            {
                if (result.Success)
                {
                    EventProcessor.OnRequestCanceled(result.Data);
                }

                callback?.Invoke(result);
            });
        }

        public void MarkNewsAsSeen(int newsId, VoidResultCallback callback)
        {
            // As with cancelling, the event processor is notified only after the server reports
            // success.
            CorporationCommander.MarkNewsAsSeen(newsId, result =>
            {
                if (result.Success)
                {
                    EventProcessor.OnNewsMarkedAsSeen(newsId);
                }

                callback?.Invoke(result);
            });
        }

        public void LeaveCorporation(VoidResultCallback callback = null)
        {
            CorporationCommander.LeaveCorporation(result =>
            {
                // The cache is invalidated whatever the result, so even a failed leave forces
                // fresh data on the next store read.
                Store.InvalidateCache(true);
                callback?.Invoke(result);
            });
        }
        
        #region Rallies

        public void GetRallies(Action<IList<RallyInfo>> callback)
        {
            // Non-members get an empty list rather than an error, unlike GetRally, which reports
            // Corporation_NotAMember.
            if (IsMember().Failure)
            {
                callback?.Invoke(new RallyInfo[0]);
                return;
            }

            CorporationCommander.GetRallies(callback);
        }

        public void GetRally(Guid rallyId, DataResultCallback<RallyInfo> callback)
        {
            if (IsMember().Failure)
            {
                callback?.Invoke(ErrorCode.Corporation_NotAMember);
                return;
            }

            CorporationCommander.GetRally(rallyId, callback);
        }

        public void CreateRally(CreateRallyCmd createRallyCmd, Action<VoidResult> callback)
        {
            // There is no membership check here, unlike the rally reads. The command is queued
            // with CancelOnFirstSideError and the callback is handed to the queue.
            _commandsProcessor.EnqueueCommand(createRallyCmd, CommandFailBehaviour.CancelOnFirstSideError,
                                              callback);
        }

        public void JoinRally(JoinRallyCmd joinRallyCmd, Action<VoidResult> callback)
        {
            _commandsProcessor.EnqueueCommand(joinRallyCmd, CommandFailBehaviour.CancelOnFirstSideError,
                                              callback);
        }

        #endregion
        
        /// <summary>
        /// Joins two asynchronous signals, the server reply to the application and the user's
        /// corporation-joined event, and calls the caller's callback once, when WillCallCallback
        /// says the pair is complete. Either signal may come first, so the state is read and
        /// written under _syncLock.
        /// </summary>
        private sealed class CorporationApplicationHelper
        {
            private readonly User _user;
            private readonly DataResultCallback<CorporationFinalApplicationResult> _callback;

            private bool _joinedReportArrived;
            private bool _applicationCallbackArrived;
            /// <summary>
            /// Set inside the lock by whichever handler completes the pair, so the other handler
            /// cannot call the callback a second time.
            /// </summary>
            private bool _callbackCalled;

            private DataResult<CorporationFinalApplicationResult> _result;
            /// <summary>
            /// Only the joined event fills this field, so it stays null if the helper completes
            /// without that event.
            /// </summary>
            private MemberCorporationInfo _corporationInfo;
            private DataResult<CorporationApplicationResult> _applicationRequestResult;

            private readonly object _syncLock = new object();

            public CorporationApplicationHelper(User user, DataResultCallback<CorporationFinalApplicationResult> callback)
            {
                if (user == null)
                {
                    throw new ArgumentNullException(nameof(user));
                }

                if (callback == null)
                {
                    throw new ArgumentNullException(nameof(callback));
                }

                _user = user;
                _callback = callback;

                user.Context.CorporationWarnings.CorporationJoinedEvent += OnCorporationJoined;
            }

            private void OnCorporationJoined(MemberCorporationInfo corporationInfo)
            {
                bool callbackCalled = false;

                lock (_syncLock)
                {
                    _joinedReportArrived = true;
                    _corporationInfo = corporationInfo;
                    if (!_callbackCalled)
                    {
                        // Trace: the reply arrives as a success with no ApplicationRequest before
                        // the joined event, so WillCallCallback is false and nothing is called.
                        // When the joined event then arrives, both flags are true, the result is
                        // built and Callback runs.
                        _callbackCalled = callbackCalled = WillCallCallback();
                        if (callbackCalled)
                        {
                            SetResult();
                        }
                    }
                }

                // The callback runs outside the lock, so the caller's code never executes while
                // _syncLock is held.
                if (callbackCalled)
                {
                    Callback();
                }
            }

            public void OnApplicationCallback(DataResult<CorporationApplicationResult> result)
            {
                bool callbackCalled = false;

                lock (_syncLock)
                {
                    _applicationCallbackArrived = true;
                    // A failed reply is stored as it is, and WillCallCallback completes on it at
                    // once.
                    _applicationRequestResult = result;

                    if (!_callbackCalled)
                    {
                        _callbackCalled = callbackCalled = WillCallCallback();
                        if (callbackCalled)
                        {
                            SetResult();
                        }
                    }
                }

                if (callbackCalled)
                {
                    Callback();
                }
            }

            private void Callback()
            {
                // Unsubscribing first means later joined events no longer reach this helper.
                _user.Context.CorporationWarnings.CorporationJoinedEvent -= OnCorporationJoined;

                _callback(_result);
            }

            /// <summary>
            /// A failed reply or a pending request completes the helper at once; an instant join
            /// also waits for the joined event. If that event never comes, the callback is never called.
            /// </summary>
            private bool WillCallCallback()
            {
                // _applicationCallbackArrived is tested first, which keeps
                // _applicationRequestResult from being read before the reply has set it.
                return _applicationCallbackArrived && (_applicationRequestResult.Failure || _joinedReportArrived
                    || _applicationRequestResult.Data.ApplicationRequest != null);
            }

            private void SetResult()
            {
                // On an instant join _corporationInfo comes from the joined event, which WillCallCallback
                // requires to have arrived.
                _result = _applicationRequestResult.Success
                    ? DataResult<CorporationFinalApplicationResult>.CreateSuccessData(
                        new CorporationFinalApplicationResult(
                            _corporationInfo, _applicationRequestResult.Data.ApplicationRequest))
                    : _applicationRequestResult.ErrorCode;
            }
        }
    }
}
