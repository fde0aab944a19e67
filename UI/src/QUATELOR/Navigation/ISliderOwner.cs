/*
 * Exposes UIButton entries keyed by slider function type; UnitSlider is currently the only key.
 */
using System.Collections.Generic;

namespace QUATELOR.Navigation
{
    public interface ISliderOwner
    {
        Dictionary<SliderFunctionTypes,UIButton> FunctionRouteSliders { get; }
    }

    public enum SliderFunctionTypes
    {
        UnitSlider
    }
}
