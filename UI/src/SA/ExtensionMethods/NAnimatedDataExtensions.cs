using System.Runtime.CompilerServices;
using QUATELOR.Widgets;

namespace SA.ExtensionMethods
{
    /// <summary>
    /// The value animation state that each label and progress bar carries (label.AnimatedData),
    /// created on first use and kept as long as the widget lives.
    /// </summary>
    public static class NAnimatedDataExtensions
    {
        private static readonly ConditionalWeakTable<UILabel, NAnimatedData> LabelsData = new ConditionalWeakTable<UILabel, NAnimatedData>();
        private static readonly ConditionalWeakTable<UIProgressBar, NAnimatedData> ProgressBarsData = new ConditionalWeakTable<UIProgressBar, NAnimatedData>();

        extension(UILabel label)
        {
            public NAnimatedData AnimatedData => LabelsData.GetValue(label, _ => new NAnimatedData());
        }

        extension(UIProgressBar progressBar)
        {
            public NAnimatedData AnimatedData => ProgressBarsData.GetValue(progressBar, _ => new NAnimatedData());
        }
    }
}
