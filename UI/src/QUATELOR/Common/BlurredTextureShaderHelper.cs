/*
 * Each frame, in edit mode too, sets the _Scale value on a UI texture's material from the screen
 * height.
 */
using UnityEngine;

namespace QUATELOR.Common
{
    [ExecuteInEditMode]
    public class BlurredTextureShaderHelper : MonoBehaviour
    {
        public float BlurredTextureOriginalHeight = 0;
        Material _mat;

		void OnEnable()
		{
            _mat = GetComponent<UITexture>().material;

		}

		// Update is called once per frame
		void Update()
		{
            if(_mat != null){
                // Example: an original height of 540 on a 1080-pixel screen gives 1 - 540/1080 =
                // 0.5, and a height of 0 gives 1.
                float scale = 1.0f - (BlurredTextureOriginalHeight / Screen.height);
                _mat.SetFloat("_Scale", scale);
            }
		}
    }
}
