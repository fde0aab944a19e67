/*
 * Each frame it records whether Escape was released while not in tutorial mode. The first
 * ConsumeBackKey call in that frame raises BackKeyConsumption, reports the press and returns true.
 */
using System;
using Client.Wrappers.Tutorial;
using UnityEngine;

namespace Core.Hardware
{
    public sealed class MainBackKey : MonoBehaviour
    {
        private bool _backKeyActive;

        public event Action BackKeyConsumption;

        private void Update()
        {
            _backKeyActive = Input.GetKeyUp(KeyCode.Escape) && !TutorialHelper.IsInTutorialMode;
        }

        public bool ConsumeBackKey()
        {
            if (_backKeyActive)
            {
                if (BackKeyConsumption != null)
                {
                    BackKeyConsumption();
                }

                SA.Common.SharedProviders.Reporter.SharedActionsReporter.Instance.Get().ReportCommon(SA.Common.SharedProviders.Reporter.ReportedUserActionType.Esc);
                // Clearing the flag makes any later call in the same frame return false, so only
                // one handler acts on a single press.
                _backKeyActive = false;
                return true;
            }

            return false;
        }
    }
}
