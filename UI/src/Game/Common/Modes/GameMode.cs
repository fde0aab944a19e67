/*
 * Base for a view that QUATELORSystem shows and hides. Activate and Deactivate toggle the
 * GameObject and the Active flag, and the first Update after Activate calls PostActivate. It also
 * switches the cameras under _cameraObject on and off without disabling them, swapping each
 * camera's culling mask, clear flags and colour between cached defaults and a black,
 * render-nothing setting. Deactivation can be delayed by 0.2 s, and ActivateCamera cancels it in
 * between.
 */
using QUATELOR;
using UnityEngine;

namespace Game.Common.Modes {
	public abstract class GameMode : MonoBehaviour, QUATELORSystem.IGameView
	{
		[SerializeField] 
		protected GameObject _cameraObject;

        public Camera UIBackgroundCamera;

        /// <summary>
        /// Parallel arrays indexed like Cameras, filled once by InitializeCameras.
        /// </summary>
        protected Camera[] Cameras;
		protected int[] DefaultCullingMasks;
		protected CameraClearFlags[] DefaultClearFlags;
		protected Color[] DefaultColors;
        private Coroutine _cachedCoroutine;
        private bool _pendingPostActivate;
		private bool _cameraDeactivationRequest;
		/// <summary>
		/// Last camera state applied, which ResetCamera re-applies.
		/// </summary>
		private bool _cameraEnabled;

		public abstract System.Collections.IEnumerator Init();
		public virtual void Uninit() { }

		/// <summary>
		/// Does nothing until the cameras have been cached.
		/// </summary>
		public void ResetCamera() {
			if (Cameras == null) {
				return;
			}
			if (_cameraEnabled) {
				ActivateCamera();
			} else {
				DeactivateCamera();
			}
		}

        /// <summary>
        /// Only while Active: marks the request and starts the 0.2 s wait.
        /// </summary>
        public void DeactivateCameraWithDelay()
        {
            if (!Active)
            {
                return;
            }
            _cameraDeactivationRequest = true;
            _cachedCoroutine = StartCoroutine(WaitAndDeactivate());
        }

		public void DeactivateCamera() {
            DeactivateCameraComponents();
            _cameraDeactivationRequest = false;

        }

		/// <summary>
		/// Stops a pending delayed deactivation before restoring the cameras.
		/// </summary>
		public void ActivateCamera() {
            if (_cachedCoroutine != null)
            {
                StopCoroutine(_cachedCoroutine);
                _cachedCoroutine = null;
            }
            ActivateCameraComponents();
            _cameraDeactivationRequest = false;
        }

	    public bool IsUICameraExistsAndEnabled()
	    {
	        return UIBackgroundCamera != null && UIBackgroundCamera.isActiveAndEnabled;
	    }

		public virtual void MoveUICameraToPoint(GameObject finalPoint, float time, bool fromStart, bool animate)
		{
		}
		
		public virtual void ChangeToUICamera(){}
		
		public virtual void ChangeToUsualCamera(){}
		
		#region QUATELORSystem.IGameView implementation
		
		public bool Active {
			get;
			private set;
		}

        public virtual void Activate(object parameters)
        {
            // PostActivate is deferred to the next Update.
            _pendingPostActivate = true;
            gameObject.SetActive(true);
            Active = true;
        }
        
        public virtual bool PreDeactivate()
        {
            return false;
        }
        
        public virtual void Deactivate()
        {
            _pendingPostActivate = false;
            StopCoroutine("WaitAndDeactivate");
            gameObject.SetActive(false);
            Active = false;
        }

        protected virtual void Update()
        {
            if (_pendingPostActivate)
            {
                _pendingPostActivate = false;
                PostActivate();
            }
        }

        protected virtual void PostActivate()
        {
        }

        protected System.Collections.IEnumerator WaitAndDeactivate() {
            yield return new WaitForSeconds(0.2f);
            // Proceeds only if the request still stands; ActivateCamera and DeactivateCamera clear
            // it during the wait.
            if (!_cameraDeactivationRequest) {
                yield break;
            }

            StopCoroutine(_cachedCoroutine);
            _cachedCoroutine = null;
            DeactivateCamera();
		}
		
		#endregion
        
		#region Camera
		
		[ContextMenu("ActivateCamera")]
		protected void ActivateCameraComponents() {
			InitializeCameras();
			for (int i = 0; i < Cameras.Length; i++) {
				Cameras[i].cullingMask = DefaultCullingMasks[i];
				Cameras[i].clearFlags = DefaultClearFlags[i];
				Cameras[i].backgroundColor = DefaultColors[i];
				_cameraEnabled = true;
			}
		}

		[ContextMenu("DeactivateCamera")]
		protected void DeactivateCameraComponents() {
			InitializeCameras();
			foreach (Camera cam in Cameras) {
				// A culling mask of 0 renders no layers, so each camera only clears to black.
				cam.cullingMask = 0;
				cam.clearFlags = CameraClearFlags.SolidColor;
				cam.backgroundColor = Color.black;
				_cameraEnabled = false;
			}
		}

		/// <summary>
		/// Runs once. It caches all child cameras, inactive ones included, and their current
		/// settings as the enabled defaults.
		/// </summary>
		private void InitializeCameras() {
			if (Cameras != null) {
				return;
			}
			Cameras = _cameraObject.GetComponentsInChildren<Camera>(true);
			int length = Cameras.Length;
			DefaultClearFlags = new CameraClearFlags[length];
			DefaultColors = new Color[length];
			DefaultCullingMasks = new int[length];
			for (int i = 0; i < length; ++i) {
				DefaultClearFlags[i] = Cameras[i].clearFlags;
				DefaultCullingMasks[i] = Cameras[i].cullingMask;
				DefaultColors[i] = Cameras[i].backgroundColor;
				_cameraEnabled = true;
			}
		}

		#endregion
	}
}
