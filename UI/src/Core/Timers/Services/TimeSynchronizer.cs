using System;
using SA.Common.SharedProviders;
using SA.Shared.Protocol;
using UnityEngine;

namespace Core.Timers.Services
{
    /// <summary>
    /// Keeps the shared clock in step with the game server while a session runs: every interval
    /// it asks the server for its time (GetServerTime) and sets the clock offset from the reply
    /// and the moment of the request.
    /// </summary>
    public class TimeSynchronizer : MonoBehaviour
    {
        [SerializeField] private float _intervalS = 60f;

        private float _nextSyncTime;
        private bool _waiting;

        private void Update()
        {
            if (_waiting || Time.realtimeSinceStartup < _nextSyncTime)
            {
                return;
            }

            var client = GameClient.Instance;
            var commander = client != null ? client.Commander : null;
            if (commander == null || commander.GetServerTime == null || !client.IsNetClientOk)
            {
                return;
            }

            _nextSyncTime = Time.realtimeSinceStartup + _intervalS;
            _waiting = true;
            DateTime requestSystemTime = DateTime.UtcNow;
            commander.GetServerTime(data =>
            {
                _waiting = false;
                try
                {
                    SharedTime.Instance.SetOffset(requestSystemTime, data.MessagePackDeserialize<DateTime>());
                }
                catch (Exception e)
                {
                    uLogger.Log("Server time sync failed: " + e.Message, uLogLevel.Warning);
                }
            });
        }
    }
}
