namespace QUATELOR.Common.NAnimation.AnimationWidgets
{
    /// <summary>
    /// An animation widget that drives other (slave) animation widgets on its object.
    /// </summary>
    public interface IMasterAnimationWidget
    {
    }
}
