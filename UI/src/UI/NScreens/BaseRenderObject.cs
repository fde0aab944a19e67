/*
 * Gives a render object lazy, cached access to the UIRenderTexture found among its children, plus
 * an empty virtual hook that subclasses may override to drop event handlers.
 */
using QUATELOR.Common;
using UnityEngine;

namespace UI.NScreens
{
    public class BaseRenderObject : MonoBehaviour
    {
        private UIRenderTexture _renderTexture;

        public UIRenderTexture RenderTexture
        {
            get
            {
                if (_renderTexture == null)
                {
                    _renderTexture = GetComponentInChildren<UIRenderTexture>();
                }

                return _renderTexture;
            }
        }

        public virtual void ClearEvents()
        {
        }
    }
}
