/*
 * Flies a transform to the object carrying a given tag while shrinking it and fading its
 * AnimatedAlpha, as one DOTween sequence that starts at once and is returned so callers can chain
 * or kill it. The move lasts CollectItemTime, and the scale and fade tweens last MoveItemTime with
 * a delay so that all three end together.
 */
using DG.Tweening;
using QUATELOR.Common.NAnimation.Animated;
using UnityEngine;

namespace QUATELOR.StaticHelpers
{
    public static class AnimationHelper
    {
        [System.Serializable]
        public class MoveToParams
        {
            public float ShowItemTime = 0.2f;
            public float MinShowTime = 1.2f;
            public float CollectItemTime = 0.4f;
            public float MoveItemTime = 0.3f;
            public float CollectItemFinalSize = 0.8f;
            public string TargetTag = "Inventory";
        }

        public static Sequence MoveTo(this Transform transform, MoveToParams animationParams = null)
        {
            if (animationParams == null)
            {
                animationParams = new MoveToParams();
            }

            Vector3 finalSize = new Vector3(animationParams.CollectItemFinalSize, animationParams.CollectItemFinalSize, animationParams.CollectItemFinalSize);
            // The transform must carry an AnimatedAlpha; otherwise the fade tween's getter hits a
            // null reference when it runs.
            AnimatedAlpha chestAlpha = transform.GetComponent<AnimatedAlpha>();
            // With defaults, 0.4 - 0.3 gives a 0.1 s delay, so scale and fade run from 0.1 s to
            // 0.4 s and end with the move.
            var timeDelay = animationParams.CollectItemTime - animationParams.MoveItemTime;
            // An object with TargetTag must exist in the scene, since FindGameObjectWithTag
            // returns null otherwise and reading .transform then throws.
            var inventoryTransform = GameObject.FindGameObjectWithTag(animationParams.TargetTag).transform;
            var seq = DOTween.Sequence();
            // The target position is read once here, so the item flies to where the target was
            // when the sequence was built.
            seq
                .Append(DOTween.To(() => transform.position, value => transform.position = value, inventoryTransform.position, animationParams.CollectItemTime).SetEase(Ease.InBack))
                .Join(DOTween.To(() => transform.localScale, value => transform.localScale = value, finalSize, animationParams.MoveItemTime).SetEase(Ease.OutQuad).SetDelay(timeDelay))
                .Join(DOTween.To(() => chestAlpha.Alpha, value => chestAlpha.Alpha = value, 0f, animationParams.MoveItemTime).SetEase(Ease.OutQuad).SetDelay(timeDelay));
            seq.Play();
            return seq;
        }
    }
}
