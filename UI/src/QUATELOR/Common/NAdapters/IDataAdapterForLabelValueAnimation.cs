/*
 * Exposes a value as text for label animation: start, final and in-between strings, the last
 * chosen by a tween coefficient.
 */
namespace QUATELOR.Common.NAdapters
{
    public interface IDataAdapterForLabelValueAnimation
    {
        bool IsExceptionValue(bool valuesReversed);
        bool IsAnimating();
        string GetValue(float tweenCoefficent);
        string GetStartValue();
        string GetFinalValue();
    }
}
