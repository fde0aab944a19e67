/*
 * Links a standalone widget to an MVVM view component of type TView on the same GameObject. The
 * first Show looks the view up and initializes it once. Every Show then activates it with the
 * params cast to TParams. Hide deactivates the view after base hiding, and Dispose deinitializes
 * it only if Show has ever created it.
 */
using System;
using QUATELOR.Common.BaseMVVM;

namespace UI.NStandalones
{
    public abstract class BaseStandaloneWidgetMVVM<TView, TParams> : BaseStandaloneWidget where TView : IStandaloneWidgetViewBase<TParams> where TParams: StandaloneWidgetParams
    {
        protected TView View;

        public override void Show(StandaloneWidgetParams widgetParams)
        {
            // The lazy lookup means the view exists only after the first Show. Dispose checks for
            // null for that reason.
            if (View == null)
            {
                View = GetComponent<TView>();
                View.Initialize();
            }

            var typedWidgetParams = widgetParams as TParams;

            // Params of any other type fail the cast and throw before the view is activated or the
            // base Show runs. The message names both the required and the supplied type.
            if (typedWidgetParams == null)
            {
                throw new Exception($"Wrong type parameters provided for standalone widget {Name}!\nRequired: {typeof(TParams)}; Provided: {widgetParams.GetType()}");
            }

            View.Activate(typedWidgetParams, true);

            base.Show(widgetParams);
        }

        public override void Hide()
        {
            base.Hide();

            View.Deactivate(true);
        }

        public override void Dispose()
        {
            if (View != null)
            {
                View.Deinitialize();
            }

            base.Dispose();
        }
    }
}
