/*
 * Times a scene switch and posts it as a loading statistic: SwitchSceneType records the switch
 * kind and start time, then SendStata reports the elapsed time and marks the game client as
 * loaded.
 */
using Core;
using SA.Shared.Logic.SharedLogic.Statistics;
using SA.Shared.Logic.SharedLogic.Statistics.Events;
using UnityEngine;
using Core.Statistics;
using Core.SceneLoader;

public class GameStartLoadTimeChecker : MonoBehaviour
{
    private static readonly uint _lagTime = 3;

    private static PreloaderManager.SwitchSceneType _switchType;
    private static float _lastTime = 0;

    public static void SwitchSceneType(PreloaderManager.SwitchSceneType _sct)
    {
        _switchType = _sct;
        _lastTime = Time.time;
    }

    public static void SendStata()
    {
        // Elapsed time is cut to whole seconds before the fixed offset is added, so 4.7 s is
        // reported as 4 + 3 = 7.
        uint overallTime = (uint)(Time.time - _lastTime) + _lagTime;

        GameLoadingInfo obj = ClientStatistics.CreateEvent<GameLoadingInfo>();
        obj.LoadingType = _switchType.ToString();
        obj.LoadingTime = overallTime;
        ClientStatistics.PostEvent<GameLoadingInfo>(obj);

        if (GameClient.Instance != null)
        {
            GameClient.Instance.IsLoadGame = true;
        }
    }
}
