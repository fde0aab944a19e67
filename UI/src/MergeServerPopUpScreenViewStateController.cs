/*
 * Reveals a localized merge message letter by letter and swaps between per-mode content panels
 * with a fade-in. SwitchMode turns on the one child object whose list index equals the mode's
 * numeric value and turns off the rest. It then restarts a half-second alpha tween on the content
 * widget. SetupRuningText loads the message, resets the reveal and hides the close button. Update
 * then appends characters on a timer that pauses longer after longer words, and shows the close
 * button once the whole text is out.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using UnityEngine;

public class MergeServerPopUpScreenViewStateController : MonoBehaviour
{
    [SerializeField] private UIWidget _content;
    [SerializeField] private List<GameObject> _screenModes;
    [SerializeField] private UIButton _buttonsClose;
    [SerializeField] private UILabel _labelDiscription;
    [Header("letters per second")]
    [Range(1, 100)]
    [SerializeField] private int _lettersPerSecond = 5;
    [Header("pause between words")]
    [Range(1, 5000)]
    [SerializeField] private int _maxPauseBetweenWords = 1000;
    
    /// <summary>
    /// Extra delay in milliseconds added after the next space. It grows by 50 for each non-space
    /// letter, up to _maxPauseBetweenWords, and drops to 10 after each space.
    /// </summary>
    private int _timePause;
    private StringBuilder _discriptionText;
    /// <summary>
    /// Time from which the next letters are due. It moves forward with each letter shown, so it can
    /// lie in the future while a pause runs, and Update skips until the clock passes it.
    /// </summary>
    private DateTime _startDateTimeForRunText;
    private int _lastIndex = 0;


    private Tweener _modeSwitchTweener;
    private float _currentContentsAlpha;

    public void SwitchMode(UI.NScreens.MergeUserMode currentMode)
    {
        for (int i = 0; i < _screenModes.Count; i++)
        {
            GameObject mode = _screenModes[i];
            bool isActive = i == (int) currentMode;
            if (mode.activeSelf != isActive)
            {
                mode.SetActive(isActive);
            }
        }

        TweenModeSwitch();
    }

    private void TweenModeSwitch()
    {
        // Kill(true) completes the running fade before the alpha is reset, so only one tweener
        // drives the content at a time.
        if (_modeSwitchTweener != null)
        {
            _modeSwitchTweener.Kill(true);
        }
        
        _currentContentsAlpha = 0.0f;
        _content.alpha = 0.0f;
        _modeSwitchTweener = DOTween.To(() => _currentContentsAlpha,
                TweenAlphaHandler, 1, 0.5f)
            .SetEase(Ease.InOutSine)
            .SetAutoKill(true);
    }

    private void TweenAlphaHandler(float alpha)
    {
        _currentContentsAlpha = alpha;
        _content.alpha = alpha;
    }
    
    public void SetupRuningText()
    {
        _discriptionText = new StringBuilder(QUATELOR.Localization.NLocaleSystem.GetString("popup_realm_merge_message"));
        _startDateTimeForRunText = DateTime.UtcNow;
        _lastIndex = 0;
        _buttonsClose.gameObject.SetActive(false);
    }

    private void Update()
    {
        if (_startDateTimeForRunText > DateTime.UtcNow || _lastIndex == _discriptionText.Length)
        {
            return;
        }

        // Elapsed milliseconds times 0.01 times the rate. With a rate of 5, 200 ms gives 10
        // letters.
        int count = (int)((DateTime.UtcNow - _startDateTimeForRunText).TotalMilliseconds*0.01f*_lettersPerSecond);
        
        if (count < 1) return;

        for (int i = _lastIndex; i < count+_lastIndex && i < _discriptionText.Length; i++)
        {
            // Each shown letter moves the start forward by 100 / rate ms in integer division,
            // which is 20 ms at a rate of 5. A space adds the built-up pause on top.
            _startDateTimeForRunText = _startDateTimeForRunText.AddMilliseconds( (100/_lettersPerSecond));
            if (_discriptionText.ToString(i, 1) == " ")
            {
                _startDateTimeForRunText = _startDateTimeForRunText.AddMilliseconds( _timePause);
                _timePause = 10;
            }
            else if (_timePause < _maxPauseBetweenWords)
            {
                _timePause += 50;
            }
        }

        // This can overshoot the text length when count runs past the end, so it is clamped below
        // before being used to cut the string.
        _lastIndex += count;
        if (_lastIndex >= _discriptionText.Length)
        {
            _lastIndex = _discriptionText.Length;
            _buttonsClose.gameObject.SetActive(true);
        }

        _labelDiscription.text = _discriptionText.ToString(0, _lastIndex);
    }
}
