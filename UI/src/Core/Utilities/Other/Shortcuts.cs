/*
 * Holds static helpers: one recalculates the current client user's power and logs how it compares
 * with the value read just before, and one builds ranking place-changed notices for ids 1 to 7
 * from fixed data. The two share no state. Each notice call creates new notice, list and
 * participant objects, so changing a returned notice does not affect later calls.
 */
using Client;
using DG.Tweening;
using UnityEngine;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.SharedLogic.Transferable;
using SA.Shared.Logic.Transferable;
using SA.Shared.Logic.Transferable.Notices;
using System;

namespace Core.Utilities.Other
{
    /// <summary>
    /// Derives from MonoBehaviour, yet every member here is static, so callers need no instance to
    /// use them.
    /// </summary>
    public class Shortcuts : MonoBehaviour
    {
        public static void CheckIfAnyVisualEventsInQ(string text = "")
        {
        }

        /// <summary>
        /// Recalculates user power and compares old with new power
        /// </summary>
        public static void RecalculateUserPower()
        {
            User user = GameClient.Instance.User;
            // Power is read before and after on the same user object, so the comparison reflects
            // what the recalculation changed.
            long prevPower = user.Power;
            GameClient.Instance.User.RecalculatePower();
            // With 100 before and 120 after, the first branch logs "Prev: 100 New: 120".
            long recalculatedPower = user.Power;
            // Any change, up or down, takes the first branch. Both branches log at error level, so
            // the result shows in the error log either way.
            if (recalculatedPower != prevPower)
            {
                Debug.LogError("Recalculated power not the same as before! Prev: " + prevPower + " New: " + recalculatedPower);
            }
            else
            {
                Debug.LogError("Recalculated power is the same as before!");
            }
        }

        
        
        
        /// <summary>
        /// Builds a test ranking notice for ids 1 to 7; any other id returns null.
        /// </summary>
        private static DailyEventPlaceChangedNotice GetFakePlaceChangedNotice(short id)
        {
            // Starts as null. An id such as 0 or 8 matches no case, skips every assignment and
            // reaches the return still null.
            DailyEventPlaceChangedNotice notice = null;
            // The id fills the first three Guid fields and the rest are zero, so each id yields a
            // distinct, repeatable identifier.
            Guid newguid = new Guid(id, id, id, 0, 0, 0, 0, 0, 0, 0, 0);
            // The lists are typed as RankingEntity but filled with DailyEventUser objects, so
            // DailyEventUser must derive from or implement RankingEntity for these to compile.
            switch (id)
            {
                // Cases differ mainly in league, whether a next participant exists, and how many
                // participants were overtaken, from zero up to six.
                case 1:
                    // Points and gained points are the same in every case, and position is always
                    // 1.
                    notice = new DailyEventPlaceChangedNotice()
                    {
                        UniqueId = newguid,
                        GainedPoints = 600,
                        League = 1,
                        Points = 3600,
                        Position = 1,
                        NextParticipant = null,
                        OvertakenParticipants = new System.Collections.Generic.List<RankingEntity>() { new DailyEventUser() }
                    };
                    break;
                // League 0 with no next participant and nobody overtaken is the emptiest case.
                case 2:

                    notice = new DailyEventPlaceChangedNotice()
                    {
                        UniqueId = newguid,
                        GainedPoints = 600,
                        League = 0,
                        Points = 3600,
                        Position = 1,
                        NextParticipant = null,
                        OvertakenParticipants = new System.Collections.Generic.List<RankingEntity>() { }
                    };
                    break;
                // Has a next participant but an empty overtaken list, the reverse of case 1.
                case 3:

                    notice = new DailyEventPlaceChangedNotice()
                    {
                        UniqueId = newguid,
                        GainedPoints = 600,
                        League = 3,
                        Points = 3600,
                        Position = 1,
                        NextParticipant = new DailyEventUser(),
                        OvertakenParticipants = new System.Collections.Generic.List<RankingEntity>() { }
                    };
                    break;
                // Pairs a next participant with one overtaken entry. The league equals the id
                // here, as in cases 1, 3 and 5.
                case 4:

                    notice = new DailyEventPlaceChangedNotice()
                    {
                        UniqueId = newguid,
                        GainedPoints = 600,
                        League = 4,
                        Points = 3600,
                        Position = 1,
                        NextParticipant = new DailyEventUser(),
                        OvertakenParticipants = new System.Collections.Generic.List<RankingEntity>()
                        {
                            new DailyEventUser()}
                    };
                    break;
                // Same shape as case 4 but with two overtaken entries.
                case 5:

                    notice = new DailyEventPlaceChangedNotice()
                    {
                        UniqueId = newguid,
                        GainedPoints = 600,
                        League = 5,
                        Points = 3600,
                        Position = 1,
                        NextParticipant = new DailyEventUser(),
                        OvertakenParticipants = new System.Collections.Generic.List<RankingEntity>()
                        {
                            new DailyEventUser(),
                            new DailyEventUser()}
                    };
                    break;
                // Returns to league 1 with four overtaken entries. Cases 6 and 7 differ only in
                // their identifier and in the overtaken count, four against six.
                case 6:

                    notice = new DailyEventPlaceChangedNotice()
                    {
                        UniqueId = newguid,
                        GainedPoints = 600,
                        League = 1,
                        Points = 3600,
                        Position = 1,
                        NextParticipant = new DailyEventUser(),
                        OvertakenParticipants = new System.Collections.Generic.List<RankingEntity>()
                        {
                            new DailyEventUser(),
                            new DailyEventUser(),
                            new DailyEventUser(),
                            new DailyEventUser(),
                        }
                    };
                    break;
                case 7:

                    notice = new DailyEventPlaceChangedNotice()
                    {
                        UniqueId = newguid,
                        GainedPoints = 600,
                        League = 1,
                        Points = 3600,
                        Position = 1,
                        NextParticipant = new DailyEventUser(),
                        OvertakenParticipants = new System.Collections.Generic.List<RankingEntity>()
                        {
                            new DailyEventUser(),
                            new DailyEventUser(),
                            new DailyEventUser(),
                            new DailyEventUser(),
                            new DailyEventUser(),
                            new DailyEventUser(),
                        }

                    };
                    break;
            }
            // Callers must check for null, since unmatched ids arrive here without a notice.
            return notice;
        } 
    }
}
