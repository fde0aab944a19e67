namespace QUATELOR.Widgets
{
    /// <summary>
    /// UIInput that reports losing focus through OnDeselected.
    /// </summary>
    public class NBasicInput : UIInput
    {
        public EventTrigger OnDeselected = new EventTrigger();

        protected override void OnSelect(bool isSelected)
        {
            base.OnSelect(isSelected);
            if (!isSelected)
            {
                OnDeselected.Publish();
            }
        }
    }
}
