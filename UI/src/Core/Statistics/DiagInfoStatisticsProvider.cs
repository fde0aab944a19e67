/*
 * Init starts a coroutine that waits one period, then builds a DiagInfo event from
 * MainApplication's performance data and GameClient's latency and posts it through
 * ClientStatistics. The first event comes one full period after Init; nothing is sent at start.
 */
using System.Collections;
using Client.Base;
using Core.Hardware;
using SA.Shared.Logic.Statistics.Events;
using UnityEngine;

namespace Core.Statistics
{
    /// <summary>
    /// Once started, sends a diagnostics event every period: the frame rates gathered by
    /// MainPerformance since the last event and the current latency to the game server.
    /// </summary>
    public class DiagInfoStatisticsProvider : MonoBehaviour
    {
        private const float PeriodSeconds = 300f;

        private Coroutine _sending;

        public void Init()
        {
            // Stopping first means that calling Init twice never leaves two loops running.
            Uninit();
            _sending = StartCoroutine(SendPeriodically());
        }

        public void Uninit()
        {
            if (_sending != null)
            {
                StopCoroutine(_sending);
                _sending = null;
            }
        }

        private IEnumerator SendPeriodically()
        {
            var wait = new WaitForSeconds(PeriodSeconds);
            while (true)
            {
                yield return wait;
                Send();
            }
        }

        private static void Send()
        {
            FpsForStatistics fps = MainApplication.Instance.Performance.GetDataForStatistics();
            var diagInfo = ClientStatistics.CreateEvent<DiagInfo>();
            diagInfo.MinFpsBase = fps.MinFpsAtBase;
            diagInfo.MaxFpsBase = fps.MaxFpsAtBase;
            diagInfo.AverageFpsBase = fps.AverFpsAtBase;
            diagInfo.MinFpsMap = fps.MinFpsAtMap;
            diagInfo.MaxFpsMap = fps.MaxFpsAtMap;
            diagInfo.AverageFpsMap = fps.AverFpsAtMap;
            // Without a GameClient, AverageLatency keeps its default value. The cast drops
            // fractions of a millisecond, so 42.7 ms becomes 42.
            if (GameClient.Instance != null)
            {
                diagInfo.AverageLatency = (uint)GameClient.Instance.GetLatency().TotalMilliseconds;
            }

            ClientStatistics.PostEvent(diagInfo);
        }
    }
}
