using UnityEngine;

namespace UI.NStandalones
{
    /// <summary>
    /// Base of the widgets that stand beside the screens (header, menu, chat, blur...). QUATELORSystem creates each
    /// from its prefab on first use, shows it with its params, hides it, and disposes of it when the UI goes away.
    /// Show turns the widget's GameObject on, Hide turns it off, Dispose destroys it.
    /// </summary>
    public abstract class BaseStandaloneWidget : MonoBehaviour
    {
        /// <summary>
        /// The name the widget is registered under; set by the subclasses' constructors.
        /// </summary>
        public static string Name { get; protected set; }

        public virtual void Show(StandaloneWidgetParams widgetParams)
        {
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }

        public virtual void Dispose()
        {
            if (this != null && gameObject != null)
            {
                Destroy(gameObject);
            }
        }
    }
}
