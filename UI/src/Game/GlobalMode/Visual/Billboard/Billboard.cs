/*
 * Turns an object toward a camera, in edit mode as well as play mode. In the default mode it looks
 * at the camera position; with FaceBoard it copies the camera's orientation and then turns a fixed
 * 90/180 degrees. The camera falls back to Camera.main only while playing. Start runs Init, which
 * records the transform and applies the axis flips, and Update refreshes every frame while CanRun
 * allows it.
 */
using UnityEngine;

namespace Game.GlobalMode.Visual.Billboard
{
    [ExecuteInEditMode]
    public class Billboard : MonoBehaviour
    {
        public bool FaceBoard;
        public Vector3 RotationOffset = Vector3.zero;
        public bool InvertY;
        public bool InvertX;
        private Transform _targetTransform;

        [SerializeField]
        protected Transform TargetCamera;

        public Transform TestestEditorCam;
        public bool RunOnStartOnly;

        /// <summary>
        /// OnEnable runs before Start, so in FaceBoard mode this first call returns early because
        /// _targetTransform is not yet set.
        /// </summary>
        protected void OnEnable()
        {
            UpdateBillboard();
        }

        protected virtual void Start()
        {
            Init();
            UpdateBillboard();
        }

        /// <summary>
        /// Per-frame updates run unless RunOnStartOnly is set; subclasses override this to
        /// decide when to refresh.
        /// </summary>
        protected virtual bool CanRun()
        {
            return !RunOnStartOnly;
        }

        /// <summary>
        /// Each call flips the chosen axes again, so calling Init twice undoes InvertX and InvertY.
        /// </summary>
        public void Init()
        {
            if (Application.isPlaying && TargetCamera == null && Camera.main != null)
            {
                TargetCamera = Camera.main.transform;
            }

            _targetTransform = transform;

            if (_targetTransform == null)
            {
                return;
            }

            if (InvertY)
            {
                _targetTransform.localScale = new Vector3(_targetTransform.localScale.x, -_targetTransform.localScale.y, _targetTransform.localScale.z);
            }

            if (InvertX)
            {
                _targetTransform.localScale = new Vector3(-_targetTransform.localScale.x, _targetTransform.localScale.y, _targetTransform.localScale.z);
            }

            UpdateBillboard();
        }

        protected void Update()
        {
            if (!CanRun())
            {
                return;
            }

            UpdateBillboard();
        }

        private void UpdateBillboard()
        {
            if (!FaceBoard)
            {
                if (Application.isPlaying && TargetCamera == null && Camera.main != null)
                {
                    TargetCamera = Camera.main.transform;
                }

                if (TargetCamera == null)
                {
                    return;
                }

                // Up is passed as -Vector3.up, so the object's up axis points down in world space
                // while it faces the camera.
                transform.LookAt(TargetCamera.position, -Vector3.up);
                // The offset is added straight to the quaternion's x, y and z components, not
                // applied as an Euler rotation.
                transform.localRotation = new Quaternion(transform.localRotation.x+RotationOffset.x, transform.localRotation.y+RotationOffset.y, transform.localRotation.z+RotationOffset.z, transform.localRotation.w);
            }
            else
            {
                if (_targetTransform == null)
                {
                    return;
                }

                if (Application.isPlaying && TargetCamera == null && Camera.main != null)
                {
                    TargetCamera = Camera.main.transform;
                }

                if (TargetCamera == null)
                {
                    return;
                }

                // Looks one unit along the camera's forward from its own position, which makes it
                // parallel to the camera plane rather than turned toward the camera point.
                transform.LookAt(_targetTransform.position + TargetCamera.rotation * Vector3.forward, TargetCamera.rotation * Vector3.up);
                
                transform.Rotate(new Vector3(90, 180, 0), Space.Self);
            }
        }
    }
}
