/*
 * Turns the object toward the main camera, either aiming at it directly or, in FaceBoard mode,
 * through the LookAt calls below. Start calls Init, which caches the camera and the object's own
 * transform, optionally flips scale axes, then runs UpdateBillboard. Update repeats that call each
 * frame while CanRun allows it. The camera field is private and is filled only in play mode, so in
 * edit mode UpdateBillboard returns without turning anything.
 */
using UnityEngine;

namespace Game.GlobalMode.Visual.Billboard
{
    [ExecuteInEditMode]
    public class DefeatFxBillboard : MonoBehaviour
    {
        public bool FaceBoard;
        public Vector3 RotationOffset = Vector3.zero;
        public bool InvertY;
        public bool InvertX;
        private Transform _targetTransform;

        private Transform _targetCamera;

        public Transform TestestEditorCam;
        public bool RunOnStartOnly;

        private bool _firstUpdate;

        protected void OnEnable()
        {
            // On the first enable Init has not run yet, so the camera is still null and this call
            // returns early. Start does the first real turn.
            UpdateBillboard();
        }

        protected virtual void Start()
        {
            Init();
            UpdateBillboard();
        }

        protected virtual bool CanRun()
        {
            // As in Billboard, per-frame updates run unless RunOnStartOnly is set.
            return !RunOnStartOnly;
        }

        public void Init()
        {
            // Unlike Billboard, the camera is looked up only here. If Camera.main is null when
            // Init runs, the object never turns afterwards.
            if (Application.isPlaying && _targetCamera == null && Camera.main != null)
            {
                _targetCamera = Camera.main.transform;
            }

            _targetTransform = transform;

            if (_targetTransform == null)
            {
                return;
            }

            // As in Billboard, each Init call toggles the scale sign, so calling Init twice undoes
            // the flip.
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
            // With RunOnStartOnly set, only the calls made from OnEnable, Start and Init turn the
            // object.
            if (CanRun() || _firstUpdate)
            {
                UpdateBillboard();
            }
        }

        private void UpdateBillboard()
        {
            // _firstUpdate is cleared here, so any later Update that sees CanRun return false does
            // nothing.
            _firstUpdate = false;
            if (!FaceBoard)
            {
                if (_targetCamera == null)
                {
                    return;
                }

                // This is the same unnormalized quaternion offset as Billboard's non-FaceBoard
                // path, so offsets should stay small.
                transform.LookAt(_targetCamera.position, -Vector3.up);
                transform.localRotation = new Quaternion(transform.localRotation.x+RotationOffset.x, transform.localRotation.y+RotationOffset.y, transform.localRotation.z+RotationOffset.z, transform.localRotation.w);
            }
            else
            {
                if (_targetTransform == null || _targetCamera == null)
                {
                    return;
                }

                // The second LookAt replaces the first, so the result always faces the camera
                // position with a world up vector.
                transform.LookAt(_targetTransform.position + _targetCamera.rotation * Vector3.forward, _targetCamera.rotation * Vector3.up);
                
                transform.LookAt(_targetCamera.position, Vector3.up);
            }
        }
    }
}
