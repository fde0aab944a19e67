/*
 * Moves a vertical UISlider's thumb along a curve: its y travels between chosen fractions of the
 * background's height, and its x bows out along a sine of the slider value. An optional thumb
 * sprite rotates with the value.
 */
using UnityEngine;

namespace QUATELOR.Widgets.Sliders
{
    [AddComponentMenu("NGUI/Interaction/NGUI Semicircular Slider")]
    public class NSemicircularSlider : UISlider
    {
        public float SwingDelta = 40;
        public int Degree = 180;
        public UISprite ThumbSprite;
        public float ThumbSpriteRotationMin;
        public float ThumbSpriteRotationMax;
        [Range(0.0f, 1f)]
        public float MaxSliderPositionInPercentage;
        [Range(0.0f, 1f)]
        public float MinSliderPositionInPercentage = 1;
        public float SliderThumbOffset;

        protected override void SetThumbPosition(Vector3 localPosition)
        {
            // Horizontal fills return without moving the thumb or the sprite.
            if (fillDirection == FillDirection.LeftToRight || fillDirection == FillDirection.RightToLeft) return;

            var corners = backgroundWidget.localCorners;

            // x is measured from localCorners index 3, the bottom-right corner. At value 0 the
            // sine term is 0, so x is that edge plus SliderThumbOffset.
            localPosition.x = corners[0 + 3].x + SwingDelta * Mathf.Sin(value * Degree * 0.017451549f) + SliderThumbOffset;

            // This is a fraction of the background height. With the defaults Min 1 and Max 0 it
            // falls from 1 to 0 as value rises, so TopToBottom starts the thumb at the top edge.
            float sliderPosInPerc = MinSliderPositionInPercentage + (MaxSliderPositionInPercentage - MinSliderPositionInPercentage) * value;

            if (fillDirection == FillDirection.TopToBottom)
            {
                localPosition.y = corners[0].y + (corners[0 + 1].y - corners[0].y)*sliderPosInPerc;
            }
            else if (fillDirection == FillDirection.BottomToTop)
            {
                localPosition.y = corners[0 + 1].y + (corners[0].y - corners[0 + 1].y) * sliderPosInPerc;
            }

            thumb.position = backgroundWidget.transform.TransformPoint(localPosition);

            if (ThumbSprite != null && ThumbSprite.enabled)
            {
                float thumbRot = ThumbSpriteRotationMin + (ThumbSpriteRotationMax - ThumbSpriteRotationMin)*value;
                Vector3 thumbSpriteEuler = ThumbSprite.transform.localEulerAngles;
                ThumbSprite.transform.localEulerAngles = new Vector3(thumbSpriteEuler.x, thumbSpriteEuler.y, thumbRot);
            }
        }
    }
}
