/*
 * A Unity UI row that shows one running timeline process, either for an entity's next level or for
 * a unit production, with a progress bar, a label that can alternate between name and time, and
 * one of three buttons. InitIfNotYet stores the process id and wires the buttons once. Refresh
 * looks the process up in the user's timelines to seed the remaining and total time. Update then
 * counts the remaining time down locally each frame, redraws the bar and label only when their
 * values change, and picks the visible button. When the time runs out the item destroys itself,
 * and OnDestroy tells the parent NTaskPanel.
 */
using System;
using Client.Helpers;
using QUATELOR.Widgets;
using SA.Shared.Logic.Modules.Timelines;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.Helpers;
using UI.NScreens.NLocalMapScreen;

using UnityEngine;

namespace UI.NWidgets.NMisc
{
  public class NTaskItem : MonoBehaviour
  {
    public UIButton ButtonSpeedUp;
    public UIButton ButtonHelp;
    public UIButton ButtonFree;
    public NProgressBar ProgressBar;
    /// <summary>
    /// These two lengths form one label cycle measured on the remaining seconds: the name shows for
    /// the first NameLabelDurationSeconds of each cycle, then the time shows for
    /// TimeLabelDurationSeconds.
    /// </summary>
    public double NameLabelDurationSeconds = 3;
    public double TimeLabelDurationSeconds = 3;
    
    private int _processId;
    private string _processName = "Process Name";
    private PrerequisitesParams _entityParams;
    private UnitProduction _unitProduction;
    private ITimelineProcess _process;
    private Action UpdateLabelMethod;
    /// <summary>
    /// Starts at -1, which the rounded progress never equals, so the first UpdateProgressBar call
    /// always writes the bar.
    /// </summary>
    private double _cachedProgressValue = -1;
    private bool _inited;
    private bool _awaitsDestruction;
    /// <summary>
    /// Once set, all three Switch methods and SwitchToSpeedUpOrFree return early, so the free
    /// button stays until the item is destroyed.
    /// </summary>
    private bool _switchedToFree;
    private NTaskPanel _parentPanel;
    private int _cachedRemainingSeconds;
    private ITimelineProcess _cachedTimelineProcess;
    
    private TimeSpan _remainingTime;
    private TimeSpan _totalTime;

    public double RemainingSeconds
    {
      get { return _remainingTime.TotalSeconds; }
    }

    public void InitIfNotYet(ITimelineProcess timeLineProcess, PrerequisitesParams entityParams)
    {
      // Only the first valid call initialises the item; null arguments leave it uninitialised, so
      // a later call can still succeed.
      if (_inited || _awaitsDestruction)
      {
        return;
      }

      if (timeLineProcess == null || entityParams == null)
      {
        return;
      }

      _unitProduction = null;
      _entityParams = entityParams;
      // The name is built for Level + 1, the level the running process leads to.
      _processName = TimelineHelper.GetShortTimelineProcessName(entityParams, entityParams.Level + 1);
      BasicInit(timeLineProcess);
    }

    public void InitIfNotYet(ITimelineProcess timeLineProcess, UnitProduction unitProduction)
    {
      if (_inited || _awaitsDestruction)
      {
        return;
      }

      if (timeLineProcess == null || unitProduction == null)
      {
        return;
      }

      // The other source is cleared because button choice and OnButtonSpeedUp branch on which of
      // _entityParams and _unitProduction is null.
      _entityParams = null;
      _unitProduction = unitProduction;
      _processName = TimelineHelper.GetShortTimelineProcessName(unitProduction);
      BasicInit(timeLineProcess);
    }

    private void BasicInit(ITimelineProcess timeLineProcess)
    {
      _cachedTimelineProcess = timeLineProcess;
      _processId = timeLineProcess.TimelineId;
      // If no NTaskPanel is found, DestroyMe does nothing and OnDestroy notifies nobody.
      _parentPanel = GetComponentInParent<NTaskPanel>();
      UpdateLabelMethod = UpdateLabelWithName;
      // Handlers are added here, and _inited keeps this from running twice, so each button gets
      // exactly one listener.
      ButtonHelp.onClick.Add(new EventDelegate(OnButtonHelp));
      ButtonFree.onClick.Add(new EventDelegate(OnButtonFreeSpeedUp));
      ButtonSpeedUp.onClick.Add(new EventDelegate(OnButtonSpeedUp));
      _inited = true;
    }

    public void Refresh()
    {
      if (_awaitsDestruction)
      {
        return;
      }

      var userTimelinesModule = GameClient.Instance.User.Timelines;
      var userTimelineEntry = userTimelinesModule.FindTimelineProcess(_processId);
      if (userTimelineEntry != null)
      {
        // Times are copied out once and then counted down locally in Update. A missing entry sets
        // -1 ms, which makes the next Update destroy the item and keeps SwitchToSpeedUpOrFree from
        // changing the buttons.
        _process = new TimelineProcessView(userTimelinesModule, userTimelineEntry);
        _remainingTime = TimeSpan.FromMilliseconds(_process.RemainingTime.TotalMilliseconds);
        _totalTime = TimeSpan.FromMilliseconds(_process.TotalTime.TotalMilliseconds);
      }
      else
      {
        _remainingTime = TimeSpan.FromMilliseconds(-1);
      }

      if(GameClient.Instance.User.Corporations.InCorporation)
        SwitchToHelp();
      else
        SwitchToSpeedUpOrFree();
    }

    public bool KeepsThisProcess(ITimelineProcess process)
    {
      return process.TimelineId == _processId;
    }

    private void Update()
    {
      if (_awaitsDestruction)
      {
        return;
      }

      // Counts down by frame time, for example 2.5 s minus a 0.016 s frame leaves 2.484 s.
      _remainingTime -= TimeSpan.FromSeconds(Time.deltaTime);
      
      // _awaitsDestruction is set because Destroy takes effect only after the frame, and it stops
      // every later Update.
      if (_remainingTime.TotalMilliseconds <= 0)
      {
        DestroyMe();
        _awaitsDestruction = true;
        return;
      }

      UpdateProgressBar();
      UpdateLabel();
      UpdateButton();
    }

    private void UpdateProgressBar()
    {
      // Without a process view, progress falls back to 1 − remaining/total, for example 30 s left
      // of 120 s gives 0.75. Rounding to three places means the bar is rewritten at most once per
      // 0.1 % step.
      double currentValue = _process?.ProgressCountedFromOriginalDate() ?? 1f - (float)_remainingTime.TotalMilliseconds / (float)_totalTime.TotalMilliseconds;
      currentValue = Math.Round(currentValue, 3);
      if (_cachedProgressValue == currentValue)
      {
        return;
      }

      _cachedProgressValue = currentValue;
      ProgressBar.value = (float) currentValue;
    }

    private void UpdateLabel()
    {
      if (UpdateLabelMethod != null)
      {
        UpdateLabelMethod();
      }
    }

    public void ChooseUpdateLabelMethod(bool isNameLabelTurn)
    {
      if (isNameLabelTurn)
      {
        UpdateLabelMethod = UpdateLabelWithName;
      }
      else
      {
        UpdateLabelMethod = UpdateLabelWithTime;
      }
    }

    private void ChooseUpdateLabelMethod()
    {
      // With durations of 3 and 3 and 10.5 s remaining, 10.5 % 6 = 4.5, which is not below 3, so
      // the time label is chosen.
      bool isNameLabelTurn = _remainingTime.TotalSeconds % (NameLabelDurationSeconds + TimeLabelDurationSeconds) < NameLabelDurationSeconds;
      ChooseUpdateLabelMethod(isNameLabelTurn);
    }

    private void UpdateLabelWithTime()
    {
      // The text is rewritten only when the whole remaining second changes, not on every frame.
      var currentSeconds = (int) _remainingTime.TotalSeconds;
      if (currentSeconds == _cachedRemainingSeconds)
      {
        return;
      }

      ProgressBar.Label.text = CommonUIHelpers.ProcessTimeToString(_remainingTime);
      _cachedRemainingSeconds = currentSeconds;
    }

    private void UpdateLabelWithName()
    {
      if (ProgressBar.Label.text == _processName)
      {
        return;
      }

      ProgressBar.Label.text = _processName;
    }

    private void UpdateButton()
    {
      // Runs every frame, so the free button appears as soon as the remaining time becomes cheap
      // enough; until then a corporation member sees the help button.
      if(GameClient.Instance.User.Corporations.InCorporation && (_unitProduction != null ||
        !GameParams.Instance.SpeedUpParams.CanTimeCostFree(_entityParams, (float) _remainingTime.TotalSeconds)))
        SwitchToHelp();
      else
        SwitchToSpeedUpOrFree();
    }

    private void DestroyMe()
    {
      // Destruction depends on the parent panel, which OnDestroy then notifies to drop this item.
      if (_parentPanel != null)
      {
        Destroy(gameObject);
      }
    }

    private void OnDestroy()
    {
      // Unity calls OnDestroy for any destruction of the object, so the panel is notified even
      // when the item was not removed through DestroyMe.
      if (_parentPanel != null)
      {
        _parentPanel.OnItemDestroy(this);
      }
    }

    private void SwitchToSpeedUp()
    {
      if (_switchedToFree)
      {
        return;
      }

      ButtonSpeedUp.gameObject.SetActive(true);
      ButtonHelp.gameObject.SetActive(false);
      ButtonFree.gameObject.SetActive(false);
    }

    public void SwitchToHelp()
    {
      if (_switchedToFree)
      {
        return;
      }

      ButtonSpeedUp.gameObject.SetActive(false);
      ButtonHelp.gameObject.SetActive(true);
      ButtonFree.gameObject.SetActive(false);
    }

    private void SwitchToFree()
    {
      if (_switchedToFree)
      {
        return;
      }
      
      ButtonSpeedUp.gameObject.SetActive(false);
      ButtonHelp.gameObject.SetActive(false);
      ButtonFree.gameObject.SetActive(true);

      _switchedToFree = true;
    }

    public void SwitchToSpeedUpOrFree()
    {
      // A negative remaining time marks a process that Refresh could not find.
      if (_switchedToFree || _remainingTime.TotalMilliseconds < 0)
      {
        return;
      }

      // Free is offered only for entity processes whose remaining seconds the speed-up parameters
      // allow at no cost.
      if (_unitProduction == null && 
        GameParams.Instance.SpeedUpParams.CanTimeCostFree(_entityParams, (float) _remainingTime.TotalSeconds))
      {
        SwitchToFree();
      }
      else
      {
        SwitchToSpeedUp();
      }
    }

    private void OnButtonHelp()
    {
    }

    private void OnButtonSpeedUp()
    {
      // Unit productions use the overload without a cost function. Entity processes pass a lambda,
      // so the cost is computed from the cached process whenever the screen asks for it.
      if (_entityParams == null)
      {
        ShowUIScreen.ShowSpeedUpScreen(_unitProduction, _cachedTimelineProcess);
        return;
      }
      Func<UInt32> getCostFunction = () => { return BuildingUIHelper.GetInstantSpeedUpCost(_cachedTimelineProcess, _entityParams); };
      ShowUIScreen.ShowSpeedUpScreen(_entityParams, _cachedTimelineProcess, getCostFunction);
    }

    private void OnButtonFreeSpeedUp()
    {
      var userTimelinesModule = GameClient.Instance.User.Timelines;
      // Unlike the speed-up button, this looks up the current timeline entry again instead of
      // using _cachedTimelineProcess.
      var userTimelineEntry = userTimelinesModule.FindTimelineProcess(_processId);
      var process = new TimelineProcessView(userTimelinesModule, userTimelineEntry);

      Func<UInt32> getCostFunction = () => { return BuildingUIHelper.GetInstantSpeedUpCost(_cachedTimelineProcess, _entityParams); };
      ShowUIScreen.ShowSpeedUpScreen(_entityParams, process, getCostFunction);
    }
  }
}
