/*
 * Resource-change notifier built on DiscreteUpdateSystem with a 2 second tick. Callers register an
 * add and deduct pair, or a single callback that fires both on each tick and on every resource
 * change. Each registration adds one reference, so the game events monitor and its resource events
 * are hooked only while at least one registration exists.
 */
using System;
using Client.Monitors;
using Core.Utilities.Extensions;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Utilities;
using MelveLia.UnityLogClient;

namespace Client.Wrappers.UpdateSystems
{
    public class DiscreteUpdateResourcesSystem : DiscreteUpdateSystem
    {        
        /// <summary>
        /// Seconds between timed ticks; see DiscreteUpdateSystem.Update.
        /// </summary>
        private const float UpdateResourcesInterval = 2.0f;

        public DiscreteUpdateResourcesSystem()
            : base(UpdateResourcesInterval)
        {
        }

        private event Action<AddResourcesReason, Resources> OnAddChange;

        private event Action<RemoveResourcesReason, Resources> OnDeductChange;

        private event Action OnTimeoutOrChange;

        /// <summary>
        /// The pair counts as one reference. If either callback is already registered the call is
        /// ignored, so repeats do not raise the count.
        /// </summary>
        public void SubscribeToChange(Action<AddResourcesReason, Resources> additionCallback,
            Action<RemoveResourcesReason, Resources> deductionCallback)
        {
            if (OnAddChange.IsPresent(additionCallback)
                || OnDeductChange.IsPresent(deductionCallback))
            {
                return;
            }

            RefAdded();
            OnAddChange += additionCallback;
            OnDeductChange += deductionCallback;
        }

        /// <summary>
        /// The immediate InvokeUpdate gives the new callback a first call at once; other timed
        /// subscribers are called too.
        /// </summary>
        public void SubscribeToTimeoutAndChange(Action callback)
        {
            if (OnTimeoutOrChange.IsPresent(callback))
            {
                return;
            }

            RefAdded();
            OnTimeoutOrChange += callback;
            InvokeUpdate();
        }

        public void UnsubscribeToChange(Action<AddResourcesReason, Resources> additionCallback,
            Action<RemoveResourcesReason, Resources> deductionCallback)
        {
            // Only a pair whose two callbacks are both registered is removed, keeping the count in
            // step with SubscribeToChange.
            if (!OnAddChange.IsPresent(additionCallback)
                || !OnDeductChange.IsPresent(deductionCallback))
            {
                return;
            }

            OnAddChange -= additionCallback;
            OnDeductChange -= deductionCallback;
            RefRemoved();
        }

        public void UnsubscribeToTimeoutAndChange(Action callback)
        {
            if (!OnTimeoutOrChange.IsPresent(callback))
            {
                return;
            }

            OnTimeoutOrChange -= callback;
            RefRemoved();
        }

        /// <summary>
        /// Called from RefAdded when the first reference arrives, after the monitor is activated.
        /// </summary>
        protected override void Subscribe()
        {
            EventsMonitor.OnResourcesIncome += ResourcesAdded;
            EventsMonitor.OnResourcesLoss += ResourcesRemoved;
        }

        protected override void Unsubscribe()
        {
            EventsMonitor.OnResourcesIncome -= ResourcesAdded;
            EventsMonitor.OnResourcesLoss -= ResourcesRemoved;
        }

        /// <summary>
        /// The base unhooks the monitor; the callback lists are then dropped so no caller is kept
        /// alive.
        /// </summary>
        protected override void OnDisposing()
        {
            base.OnDisposing();

            OnAddChange = null;
            OnDeductChange = null;
            OnTimeoutOrChange = null;
        }

        /// <summary>
        /// This is how timed ticks reach OnTimeoutOrChange along with resource changes.
        /// </summary>
        protected override void OnInvokedUpdate()
        {
            base.OnInvokedUpdate();

            OnTimeoutOrChange.SafeInvoke();
        }
        
        /// <summary>
        /// The monitor passes resources first, while callbacks get the reason first. For adding
        /// metal 10, polymer 5 and AM 0 the log reads "me:+10 po:+5 am:+0".
        /// </summary>
        private void ResourcesAdded(Resources resourcesAdded, AddResourcesReason reason)
        {
            if (reason == AddResourcesReason.AtlantisCut)
            {
                //we don't display information about atlantis plundering
                return;
            }
            
            OnAddChange.SafeInvoke(reason, resourcesAdded);
            OnTimeoutOrChange.SafeInvoke();

            LogManager.SendCustomLogMessage(LogTypeEnum.item.ToString(), LogCmdEnum.res.ToString(), "me:+" + resourcesAdded.Metal + " po:+" + resourcesAdded.Polymer + " am:+" + resourcesAdded.AM);
        }

        /// <summary>
        /// Every removal reason is passed on; only additions filter one reason out.
        /// </summary>
        private void ResourcesRemoved(Resources resourcesRemoved, RemoveResourcesReason reason)
        {
            OnDeductChange.SafeInvoke(reason, resourcesRemoved);
            OnTimeoutOrChange.SafeInvoke();

            LogManager.SendCustomLogMessage(LogTypeEnum.item.ToString(), LogCmdEnum.res.ToString(), "me:-" + resourcesRemoved.Metal + " po:-" + resourcesRemoved.Polymer + " am:-" + resourcesRemoved.AM);
        }
    }
}
