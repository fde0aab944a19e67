/*
 * Pans this object while the left mouse button is held, translating it on its local X and Z
 * opposite to the mouse movement times mouseSensitivity. After release the last frame's delta
 * keeps moving it and shrinks by 1/25 each frame. The scroll wheel moves ObjectsCam forward twice
 * as far as BkgCam.
 */
using UnityEngine;

namespace Game.GlobalMode.Viewport
{
    public class TouchDrag : MonoBehaviour
    {

        Vector3 lastPosition;
        Vector3 lastSpeed;
        public Camera ObjectsCam, BkgCam;

        public float mouseSensitivity = 1;
        protected void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                lastPosition = Input.mousePosition;
            }

            if (Input.GetMouseButton(0))
            {
                var delta = Input.mousePosition - lastPosition;
                lastSpeed = delta;
                transform.Translate(-(delta.x * mouseSensitivity), 0, -(delta.y * mouseSensitivity));
                lastPosition = Input.mousePosition;
            }
            else
            {
                // Decay is per frame: after 20 frames about 44% of the release speed remains.
                lastSpeed -= lastSpeed / 25;
                transform.Translate(-(lastSpeed.x * mouseSensitivity), 0, -(lastSpeed.y * mouseSensitivity));
            }

            ObjectsCam.transform.Translate(Vector3.forward * Input.GetAxis("Mouse ScrollWheel") * 2);


            BkgCam.transform.Translate(Vector3.forward * Input.GetAxis("Mouse ScrollWheel"));

        }

    }
}
