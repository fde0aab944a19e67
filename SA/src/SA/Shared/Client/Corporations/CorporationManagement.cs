/*
 * Client-side gate for corporation management actions. Each public method checks a permission
 * inherited from the base class. If the check passes, it forwards the request to the
 * CorporationCommander. If not, it answers the caller's callback with Corporation_Unauthorized and
 * sends nothing. Where local state must follow a successful server reply, the method wraps the
 * caller's callback: it updates the store cache, raises events or adjusts a cached member first,
 * then hands the same result on.
 */
using System.Collections.Generic;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Context;
using SA.Shared.Logic.Modules.World.Corporations;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Transferable.Corporations;
using SA.Shared.Protocol;
using UnityEngine;

namespace SA.Shared.Client.Corporations
{
    public sealed class CorporationManagement : CorporationActionsBase
    {
        /// <summary>
        /// Holds no state of its own; the commander, user and store all go to the base class, which
        /// supplies Store, EventProcessor and the permission checks used below.
        /// </summary>
        public CorporationManagement(CorporationCommander corporationCommander, Logic.Modules.UserLogic.User user,
            ClientCorporationStore store) : base(corporationCommander,
            user, store)
        {
        }

        /// <summary>
        /// Get requests to join the corporation.
        /// </summary>
        public void GetApplicationRequests(DataResultCallback<IList<FullCorporationApplicationRequest>> callback)
        {
            // The same CanManageMembers check also guards replying to requests, editing the
            // corporation, kicking, setting rank and adding news.
            if (CanManageMembers)
            {
                CorporationCommander.GetApplicationRequests(callback);
            }
            else
            {
                CallbackUnauthorized(callback);
            }
        }

        /// <summary>
        /// Approve or reject the request to join the corporation. 
        /// </summary>
        public void ReplyToCorporationRequest(int userId, bool isApproved, VoidResultCallback callback = null)
        {
            if (CanManageMembers)
            {
                CorporationCommander.ReplyToCorporationRequest(userId, isApproved, callback);
            }
            else
            {
                CallbackUnauthorized(callback);
            }
        }

        /// <summary>
        /// Create a new corporation.
        /// </summary>
        public void CreateCorporation(CorporationCreationModel corporationCreationModel,
            DataResultCallback<CorporationCreationInfo> callback)
        {
            // Creating needs no management permission, only that the user is not already a member;
            // a member gets Corporation_AlreadyAMember at once and no request is made.
            if (IsMember().Success)
            {
                callback?.Invoke(ErrorCode.Corporation_AlreadyAMember);
                return;
            }

            CorporationCommander.CreateCorporation(corporationCreationModel, createResult =>
            {
                if (createResult.Success)
                {
                    var creationInfo = createResult.Data;

                    // The joined event fires before the caller's callback, so local corporation
                    // state already reflects the new membership when the caller sees the result.
                    EventProcessor.OnCorporationJoined(creationInfo.MemberCorporationInfo, creationInfo.MemberInfo);
                }

                // Runs on failure too, so the caller always receives the server result, success or
                // not.
                callback?.Invoke(createResult);
            });
        }

        /// <summary>
        /// Edit, change some parameters of the corporation.
        /// </summary>
        public void EditCorporation(CorporationEditModel corporationEditModel, VoidResultCallback callback)
        {
            if (CanManageMembers)
            {
                CorporationCommander.EditCorporation(corporationEditModel, callback);
            }
            else
            {
                CallbackUnauthorized(callback);
            }
        }

        /// <summary>
        /// Kick the member from the corporation.
        /// </summary>
        public void KickFromCorporation(int userId, VoidResultCallback callback)
        {
            if (CanManageMembers)
            {
                CorporationCommander.KickFromCorporation(userId, result =>
                {
                    if (result.Success)
                    {
                        // The cache is dropped only after a confirmed kick, so a failed request
                        // leaves cached membership untouched.
                        Store.InvalidateCache(false);
                    }

                    callback?.Invoke(result);
                });
            }
            else
            {
                CallbackUnauthorized(callback);
            }
        }

        /// <summary>
        /// Change member's position.
        /// </summary>
        public void SetRank(int userId, CorporationRank rank, VoidResultCallback callback)
        {
            if (CanManageMembers)
            {
                CorporationCommander.SetRank(userId, rank, result =>
                {
                    if (result.Success)
                    {
                        // A rank change alters cached member data, so the cache is dropped here
                        // exactly as after a kick.
                        Store.InvalidateCache(false);
                    }

                    callback?.Invoke(result);
                });
            }
            else
            {
                CallbackUnauthorized(callback);
            }
        }

        /// <summary>
        /// Add news to corporate feed.
        /// </summary>
        public void AddNews(string message, VoidResultCallback callback)
        {
            if (CanManageMembers)
            {
                CorporationCommander.AddNews(message, callback);
            }
            else
            {
                CallbackUnauthorized(callback);
            }
        }

        public void IncreaseEfficiencyTier(int userId, DataResultCallback<int> callback)
        {
            // Tier changes use a separate permission from member management.
            if (CanManageEfficiencyTiers)
            {
                // The target tier is computed from the cached member before the request is sent.
                // For example, a cached tier of 2 gives next = 3. If the member is not cached,
                // next stays 0 and is never written.
                var next = 0;
                var member = Store.GetCorporationMemberSyncObsolete(userId);
                if (member != null)
                {
                    next = member.EfficiencyTier + 1;
                }
                
                CorporationCommander.IncreaseEfficiencyTier(userId, result =>
                {
                    if (result.Success)
                    {
                        //No need to wait.
                        if (member != null)
                        {
                            // Writes the precomputed value rather than result.Data, and only into
                            // the object read before the request.
                            member.EfficiencyTier = next;
                        }

                        Store.InvalidateCache(false);

                        // The warning gets the tier value returned by the server, not the locally
                        // computed next.
                        EventProcessor.CorporationWarningRaiser.MemberTierChanged(userId, result.Data,
                            CorporationMemberTierChangeType.Increase);
                    }

                    callback?.Invoke(result);
                });
            }
            else
            {
                CallbackUnauthorized(callback);
            }
        }

        public void DecreaseEfficiencyTier(int userId, DataResultCallback<int> callback)
        {
            if (CanManageEfficiencyTiers)
            {
                var next = 0;
                var member = Store.GetCorporationMemberSyncObsolete(userId);
                if (member != null)
                {
                    // For example, a cached tier of 2 gives next = 1. No lower bound is checked
                    // here; the local write happens only if the server reports success.
                    next = member.EfficiencyTier - 1;
                }
                
                CorporationCommander.DecreaseEfficiencyTier(userId, result =>
                {
                    if (result.Success)
                    {
                        //No need to wait.
                        if (member != null)
                        {
                            member.EfficiencyTier = next;
                        }

                        Store.InvalidateCache(false);

                        EventProcessor.CorporationWarningRaiser.MemberTierChanged(userId, result.Data,
                            CorporationMemberTierChangeType.Decrease);
                    }

                    callback?.Invoke(result);
                });
            }
            else
            {
                CallbackUnauthorized(callback);
            }
        }

        /// <summary>
        /// Two overloads are needed because data callbacks and void callbacks are distinct delegate
        /// types. Both tolerate a null callback by skipping the call.
        /// </summary>
        private static void CallbackUnauthorized<T>(DataResultCallback<T> callback)
        {
            callback?.Invoke(ErrorCode.Corporation_Unauthorized);
        }

        private static void CallbackUnauthorized(VoidResultCallback callback)
        {
            callback?.Invoke(ErrorCode.Corporation_Unauthorized);
        }
    }
}
