using System;

namespace QUATELOR.Widgets.Deprecated.NTabs
{
    /// <summary>
    /// Tab option that calls back when its tab is selected. Selecting the option that was selected last again (the
    /// same tab pressed twice) calls the same-state callback instead.
    /// </summary>
    public class NTabCallbackOption : ITabOption
    {
        private static NTabCallbackOption _lastActivated;

        private readonly Action _onActivate;
        private readonly Action _onSameStateActivate;

        public NTabCallbackOption(Action onActivate, Action onSameStateActivate = null)
        {
            _onActivate = onActivate;
            _onSameStateActivate = onSameStateActivate;
        }

        public void Activate()
        {
            if (_lastActivated == this)
            {
                if (_onSameStateActivate != null)
                {
                    _onSameStateActivate();
                }

                return;
            }

            _lastActivated = this;
            if (_onActivate != null)
            {
                _onActivate();
            }
        }
    }
}
