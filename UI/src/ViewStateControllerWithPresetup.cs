/*
 * Defers state switches requested before initialization. While Initialized is false,
 * SwitchIntoState saves the request under its manager name and returns. Init, after base.Init,
 * replays each saved request through SwitchIntoState with its original time, ease and legacy flag.
 */
using System.Collections.Generic;
using DG.Tweening;
using Nordanor.VSM;

public class ViewStateControllerWithPresetup : ViewStateController
{
    private class Call
    {
        public readonly string StateName;
        public readonly float Time;
        public readonly Ease Ease;
        public  bool UseLegacyMode;

        public Call(string stateName, float time, Ease ease, bool useLegacyMode)
        {
            StateName = stateName;
            Time = time;
            Ease = ease;
            UseLegacyMode = useLegacyMode;
        }
    }
    
    /// <summary>
    /// Holds one entry per manager name, so a later early request replaces an earlier one: A to
    /// Open, then A to Closed, replays only Closed.
    /// </summary>
    private readonly Dictionary<string, Call> _cachedCalls = new Dictionary<string, Call>();

    protected override void Init()
    {
        base.Init();
        // Dictionary enumeration order is not guaranteed, so replays for different managers may
        // run in any order.
        foreach (var item in _cachedCalls)
        {
            SwitchIntoState(item.Key, item.Value.StateName, item.Value.Time, item.Value.Ease, item.Value.UseLegacyMode);
        }
    }

    public override void SwitchIntoState(string managerName, string stateName, float time = 0f, Ease ease = Ease.Linear, bool useLegacyMode = false)
    {
        if (!Initialized)
        {
            var call = new Call(stateName, time, ease, useLegacyMode);
            if (_cachedCalls.ContainsKey(managerName))
            {
                _cachedCalls[managerName] = call;
            }
            else
            {
                _cachedCalls.Add(managerName, call);
            }
            return;
        }

        base.SwitchIntoState(managerName, stateName, time, ease, useLegacyMode);
    }
}
