/*
 * Runs callbacks inside a try/catch so that their exceptions are reported silently instead of
 * being thrown. Two variants run the call only inside tutorial mode or only outside it. Reporting
 * is suppressed for all three while IsHardReload is set.
 */
using System;
using Client.Wrappers.Tutorial;
using Core.ErrorHandling;

namespace Core.Utilities.Other
{
#pragma warning disable 0618

    public static class SafeInvokers
    {
        /// <summary>
        /// This public mutable flag is shared by all three wrappers. While it is true, exceptions
        /// are swallowed without any report.
        /// </summary>
        public static bool IsHardReload = false;

        public static void Safe(Action call)
        {
            try
            {
                call();
            }
            catch (Exception e)
            {
                if (!IsHardReload)
                {
                    GameError.Silent(GameErrorType.Excp, "Safe call failed", e.ToString());
                }
            }
        }

        public static void TutorialAction(Action call)
        {
            // Outside tutorial mode the call is skipped with no report.
            if (!TutorialHelper.IsInTutorialMode)
            {
                return;
            }
            
            try
            {
                call();
            }
            catch (Exception e)
            {
                if (!IsHardReload)
                {
                    GameError.Silent(GameErrorType.Excp, "Safe tutorial call failed", e.ToString());
                }
            }
        }

        public static void NonTutorialAction(Action call)
        {
            if (TutorialHelper.IsInTutorialMode)
            {
                return;
            }
            
            try
            {
                call();
            }
            catch (Exception e)
            {
                if (!IsHardReload)
                {
                    GameError.Silent(GameErrorType.Excp, "Safe non-tutorial call failed", e.ToString());
                }
            }
        }
    }
}
