/*
 * Plays a shop purchase effect. A particle burst fires at the start point, and every effect child
 * under _fxPool, including inactive ones, is launched in turn from there toward the target with
 * the given sprite. Launches are spaced by random gaps in one DOTween sequence, and any earlier
 * sequence is killed first.
 */
namespace UI.NStandalones
{
    using DG.Tweening;
    using QUATELOR.Widgets;
    using UnityEngine;

    public class ShopFxStandaloneWidget : BaseStandaloneWidget
    {
        [SerializeField]
        private Transform _fxPool;

        [SerializeField]
        private ParticleSystem _initialBurstSystem;

        private Sequence _launchSequence;

        static ShopFxStandaloneWidget()
        {
            Name = nameof(ShopFxStandaloneWidget);
        }

        public override void Show(StandaloneWidgetParams widgetParams)
        {
            base.Show(widgetParams);
            var parameters = (ShopFxStandaloneWidgetParams)widgetParams;

            // Without an explicit start, the mouse position is converted to world space through
            // the parent camera at depth 1.
            var startPosition = parameters.StartPosition != null ? parameters.StartPosition.Value :
                GetComponentInParent<Camera>().ScreenToWorldPoint(Input.mousePosition + Vector3.forward * 1f);

            Setup(parameters.SpriteName, startPosition, parameters.TargetPosition);
        }

        public override void Dispose()
        {
            base.Dispose();
            // Stops pending launches so no callback runs after disposal.
            _launchSequence.Kill();
        }

        public void Setup(string spriteName, Vector3 initialPosition, Vector3 targetPosition)
        {
            if (_launchSequence != null)
            {
                _launchSequence.Kill();
                _launchSequence = null;
            }

            _launchSequence = DOTween.Sequence();
            _launchSequence.Pause();

            // Passing true includes inactive children, so every effect in the pool is launched.
            var items = _fxPool.GetComponentsInChildren<ShopFxStandaloneWidgetFx>(true);

            foreach (var currentChildFX in items)
            {
                // Each launch waits between 0.1 and 0.17 seconds; five children spread over about
                // 0.5 to 0.85 seconds.
                _launchSequence.AppendInterval(Random.Range(0.1f, 0.17f)).AppendCallback(
                    () =>
                    {
                        currentChildFX.Setup(spriteName, initialPosition, targetPosition, 1f);
                    });
            }

            _launchSequence.Play();

            // The burst is activated and moved to the start point before playing.
            _initialBurstSystem.gameObject.SetActive(true);
            _initialBurstSystem.transform.position = initialPosition;
            _initialBurstSystem.Play();
        }

        public void Setup(string spriteName, Vector3 targetPosition)
        {
            // Starts from the mouse position in the same way Show does without an explicit start.
            var initialPosition = GetComponentInParent<Camera>().ScreenToWorldPoint(Input.mousePosition + Vector3.forward * 1f);

            Setup(spriteName, initialPosition, targetPosition);
        }
    }
}
