/*
 * Relays user-level logic notifications to UI subscribers through C# events. The Silent flag
 * suppresses the power and name change events. A bought promo always sends the player back to the
 * main screen, plays a trail effect for it and raises PromoBought. The league and corporation
 * power methods are plain public relays, not overrides: other client code calls them to raise the
 * matching events.
 */
using System;
using Core;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Utilities;
using QUATELOR.Common.Deprecated;
using QUATELOR.Popups;

using RTPIDefs = QUATELOR.Popups.PopupParamsBase.PopupParamsType;
using UnityEngine;
using QUATELOR;
using SA.Shared.Client.Context;

namespace Client.LogicContext.Warnings
{
    public class ClientUserWarnings : BaseUserWarnings
    {
        public event Action<long,long> PowerValueChanged; 
        public event Action<string> UserNameChanged;
        /// <summary>
        /// Starts with an empty handler that outside code cannot unsubscribe. That keeps the event
        /// non-null, so it can be invoked directly in OnPromoBought.
        /// </summary>
        public event Action<UserPromo> PromoBought = p => {};
    
        #region User events

        /// <summary>
        /// While true, power and name changes reach no subscribers. The base power handler still
        /// runs.
        /// </summary>
        public bool Silent { get; set; }

        public override void OnPowerValueChanged(User user, long powerPrevious, long powerNew)
        {
            base.OnPowerValueChanged(user, powerPrevious, powerNew);
            if (!Silent)
            {
                PowerValueChanged.NullCheckInvoke(powerPrevious, powerNew);
            }
        }

        /// <summary>
        /// Unlike the other overrides, this one does not call a base implementation.
        /// </summary>
        public override void OnUserNameChanged(string newName)
        {
            if (!Silent)
            {
                UserNameChanged.NullCheckInvoke(newName);
            }
        }

        public override void OnPromoBought(User user, UserPromo promo)
        {
            base.OnPromoBought(user, promo);
            var quatelorSystem = QUATELORSystem.Instance;
            // The order here is: return to the main screen, play the trail effect for the promo,
            // and only then notify PromoBought subscribers.
            quatelorSystem.BackToMainScreen();
            quatelorSystem.TrailEffectSystem.Play(promo, null);
            PromoBought.Invoke(promo);
        }

    #endregion

        #region Roulette events

        /// <summary>
        /// The old and new league values are passed on unchanged. This class never raises it on its
        /// own; UserLeagueChanged must be called.
        /// </summary>
        public event Action<int, int> OnUserLeagueChanged;

        public void UserLeagueChanged(int oldValue, int newValue)
        {
            OnUserLeagueChanged.NullCheckInvoke(oldValue, newValue);
        }

        public event Action<int, int> OnCorporationLeagueChanged;

        public void CorporationLeagueChanged(int oldValue, int newValue)
        {
            OnCorporationLeagueChanged.NullCheckInvoke(oldValue, newValue);
        }

        public event Action<long, long> OnCorporationPowerChanged;

        public void CorporationPowerChanged(long oldValue, long newValue)
        {
            OnCorporationPowerChanged.NullCheckInvoke(oldValue, newValue);
        }
    #endregion
    
    }
}
