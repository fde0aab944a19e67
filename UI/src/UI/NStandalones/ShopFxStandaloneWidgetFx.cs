/*
 * Fly-to-target effect for a shop icon: Setup swaps the sprite and starts the base class's Play
 * between two points. The timing properties feed the base class, and only the move phase has its
 * own tween; the show, hold and hide sequences return null. The move sequence slides a base point
 * straight to the target while a random sideways offset swells and shrinks on top of it, changing
 * transparency as the offset returns.
 */
using Assets.Scripts.UI.Helpers;
using DG.Tweening;
using QUATELOR.Widgets;
using SA.ExtensionMethods;
using UnityEngine;

namespace UI.NStandalones
{
    public class ShopFxStandaloneWidgetFx : BaseMoveAnimationFX
    {
        [SerializeField] private UISprite _icon;

        protected override float DefaultShowAnimationTime
        {
            get { return 0.55f; }
        }

        protected override float DefaultHoldAnimationTime
        {
            get { return 0.50f; }
        }

        protected override float DefaultMoveAnimationTime
        {
            get { return 1; }
        }

        protected override float DefaultHideAnimationTime
        {
            get { return 0.00f; }
        }

        protected override float FinalSize
        {
            get { return 0.4f; }
        }

        protected override Sequence ShowAnimationSequence
        {
            get { return null; }
        }

        protected override Sequence HoldAnimationSequence
        {
            get { return null; }
        }

        protected override Sequence MoveAnimationSequence
        {
            get
            {
                // Negative and positive values bend the path to opposite sides; a value near zero
                // gives an almost straight flight.
                var bendFactor = Random.Range(-0.2f, 0.2f);
                var direction = (Target != null ? Target.position : TargetPosition) - transform.position;
                // Rotating the direction 90° in the XY plane gives the sideways axis. Scaled by
                // distance times bendFactor, a 10-unit flight with bendFactor 0.1 bulges at most 1
                // unit.
                var perpendicularVector = new Vector3(-direction.y, direction.x, 0);
                perpendicularVector = perpendicularVector.normalized * (direction.magnitude * bendFactor);

                // The sideways bulge peaks after 20–50% of the move time; e.g. outFraction 0.3 with a 1 s
                // move gives 0.3 s out and 0.7 s back.
                var outFraction = Random.Range(0.2f, 0.5f);
                var bulgeFactor = 0f;
                var baseMoveTime = 1f;
                var bulgeOutTime = MoveAnimationTime * outFraction;
                var bulgeBackTime = MoveAnimationTime * (1 - outFraction);

                var position = transform.position;

                // The sequence is created paused; nothing in this getter starts it.
                var sequence = DOTween.Sequence().Pause();
                sequence.Append(DOTween.To(
                    () => { return bulgeFactor; },
                    value =>
                    {
                        bulgeFactor = value;
                        // position is the same captured local that the base-point tween keeps
                        // moving, so the visible path is the straight move plus the current
                        // sideways offset.
                        transform.position = position + bulgeFactor * perpendicularVector;
                    }, 1, bulgeOutTime).SetEase(Ease.OutQuad));
                sequence.Append(DOTween.To(
                    () => { return bulgeFactor; },
                    value =>
                    {
                        bulgeFactor = value;
                        transform.position = position + bulgeFactor * perpendicularVector;
                        // Transparency is driven by the shrinking offset value, going from 1 to 0
                        // over the return leg.
                        SetTransparency(value);
                    }, 0, bulgeBackTime).SetEase(Ease.InQuad));

                // The base point reaches the target after baseMoveTime seconds (1), regardless of
                // MoveAnimationTime.
                sequence.Insert(0f, DOTween.To(
                    () => { return position; },
                    value => { position = value; },
                    Target != null ? Target.position : TargetPosition, baseMoveTime));

                // A short alpha ramp at the start: with a 1 s move, alpha reaches 1 after 0.02 s,
                // while the other tweens run in parallel from time 0.
                sequence.Insert(0f, DOTween.To(
                    () => { return WidgetAnimatedAlpha.Alpha; },
                    value => { SetTransparency(value); },
                    1, MoveAnimationTime * 0.02f));

                return sequence;
            }
        }

        protected override Sequence HideAnimationSequence
        {
            get { return null; }
        }

        public void Setup(string spriteName, Vector3 startPosition, Vector3 endPosition, float animationTimeMultiplier = 1)
        {
            // The icon keeps its current height while the new sprite is applied, and the
            // base-class Play is then called with the given points and time multiplier.
            _icon.SetSpriteResizeToHeightAndSnapWidthByAspect(spriteName, _icon.height);
            Play(startPosition, endPosition, animationTimeMultiplier);
        }
    }
}
