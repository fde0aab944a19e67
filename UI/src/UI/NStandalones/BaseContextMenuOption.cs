/*
 * Base for a single context menu entry. A subclass supplies a title, receives its model through
 * Setup and decides availability. OnOptionPressed sends a press to the available or unavailable
 * hook and returns a bool to the caller.
 */
namespace UI.NStandalones
{
    public abstract class BaseContextMenuOption
    {
        public abstract string OptionTitle { get; }

        public abstract void Setup(object model);

        /// <summary>
        /// Options are unavailable unless a subclass overrides this.
        /// </summary>
        public virtual bool OptionIsAvailable => false;

        protected virtual string OnOptionUnavailableAndPressedError => string.Empty;

        public bool OnOptionPressed()
        {
            // When available, the result is whatever OnOptionAvailableAndPressed returns, true by
            // default. When unavailable, the unavailable hook runs and the method still returns
            // true.
            if (OptionIsAvailable)
            {
                if (OnOptionAvailableAndPressed())
                {
                    return true;
                }
                return false;
            }
            else
            {
                OnOptionUnavailableAndPressed();
            }

            return true;
        }

        protected virtual bool OnOptionAvailableAndPressed()
        {
            return true;
        }

        protected virtual void OnOptionUnavailableAndPressed()
        {
        }
    }
}
