/*
 * Parameters for the blur background widget, adding a tint to the show flag. The constructor
 * without a color uses white.
 */
using UnityEngine;

namespace UI.NStandalones
{
    public class BlurBgStandaloneWidgetParams : StandaloneWidgetParams
    {
        public Color Tint { get; private set; }

        public BlurBgStandaloneWidgetParams(bool show) : base(show)
        {
            Tint = Color.white;
        }

        public BlurBgStandaloneWidgetParams(bool show, Color tint) : base(show)
        {
            Tint = tint;
        }
    }
}
