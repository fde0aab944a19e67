/*
 * A per-user client wrapper that builds a FlightsProvider and a FullFleetProvider on Init and
 * offers the user state through State. The flights provider is given this instance so adding a
 * fake flight raises FakeFlightAddedEvent here. Uninit drops those handlers and uninitialises the
 * fleet provider before the base.
 */
using System;
using MelveLia.UnityLogClient;
using SA.Common.Misc;
using SA.Common.SharedProviders.Reporter;
using SA.Shared.Client.Commands;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.Tutorial;
using SA.Shared.Logic.Transferable.GalaxyLogic;
using QUATELOR.Widgets;
using UI.NScreens.NFleetSendScreen;
using QUATELOR;
using UI.Helpers;
using QUATELOR.Screens;
using UnityEngine;
using Game.GlobalMode.Visual.Fleets;

namespace Client.Wrappers.UserState
{
    public sealed class ClientUserProvider : ClientBase
    {
        private FlightsProvider _flightsProvider;
        private FullFleetProvider _fleetProvider;

        public ClientUserProvider()
        {

        }

        /// <summary>
        /// Both providers are created after base.Init, so Flights and Fleet are null until Init
        /// runs.
        /// </summary>
        public override void Init(global::SA.Shared.Logic.Modules.UserLogic.User user, bool newRegistration)
        {
            base.Init(user, newRegistration);

            _flightsProvider = new FlightsProvider(this);
            _fleetProvider = new FullFleetProvider();

        }

        public override void Uninit()
        {
            FakeFlightAddedEvent = null;
            _fleetProvider.Uninit();
            base.Uninit();
        }

        public global::SA.Shared.Logic.Modules.UserLogic.User State
        {
            get { return User; }
        }

        public event Action<IFlight> FakeFlightAddedEvent;

        public FlightsProvider Flights
        {
            get { return _flightsProvider; }
        }

        public FullFleetProvider Fleet
        {
            get { return _fleetProvider; }
        }

        /// <summary>
        /// Copying the delegate to a local first means a handler removed meanwhile cannot leave it
        /// null between check and call.
        /// </summary>
        public void OnFakeFlightAddedEvent(IFlight obj)
        {
            var handler = FakeFlightAddedEvent;
            if (handler != null) handler(obj);
        }
    }
}
