/*
 * Sprite, target and optional start position for ShopFxStandaloneWidget. A null start means the
 * effect starts at the mouse position.
 */
namespace UI.NStandalones
{
    using UnityEngine;

    public class ShopFxStandaloneWidgetParams : StandaloneWidgetParams
    {
        public string SpriteName;
        public Vector3? StartPosition;
        public Vector3 TargetPosition;

        public ShopFxStandaloneWidgetParams(string spriteName, Vector3 targetPosition, Vector3? startPosition = null) : base(true)
        {
            SpriteName = spriteName;
            StartPosition = startPosition;
            TargetPosition = targetPosition;
        }
    }
}
