/*
 * Renders a small 3D rig made of a camera, lights and the renderers under this object into a
 * RenderTexture shown by an NGUI UITexture. Awake collects the child renderers and, in play mode,
 * hides them. Start finds the UITexture and moves the rig to a fixed world position at scale one.
 * Each Update, or each manual UpdateRenderTexture call, sizes the texture to the widget in screen
 * pixels and recreates it when needed. It then turns the rig on, renders one frame and turns it
 * off again. Dynamic mode re-renders repeatedly, optionally throttled; static mode renders only
 * when the texture is created. Disabling or destroying the component releases the texture.
 */
using System.Collections.Generic;
using System.IO;
using Game.Common.Visual;
using QUATELOR.Common.Helpers;
using UI.Helpers;
using UnityEngine;

namespace QUATELOR.Common {
    [ExecuteInEditMode]
    public class UIRenderTexture : MonoBehaviour {
        /// <summary>
        /// World Y position given to the rig by AssumeWorldScale.
        /// </summary>
        private const float WorldOriginOffset = -500f;

        public Transform targetObject;
        public Transform targetCamera;
        public Transform targetLight;
        /// <summary>
        /// Extra light objects toggled together with targetLight; null is allowed.
        /// </summary>
        public GameObject[] _targetLights;
        public Transform targetEffects;
        /// <summary>
        /// When true the texture is re-rendered on later updates and released while the widget is
        /// hidden; when false it is rendered once per creation.
        /// </summary>
        public bool @dynamic = true;
        public UITexture uiTexture;
        public bool manualUpdate = false;

        /// <summary>
        /// Also collects renderers of inactive children
        /// </summary>
        public bool getInactiveRenderers = false;

        private RenderTexture _rt;
        public bool SaveToPng;
        public SceneAmbientChange SceneAmbientChange;

        public bool TweenOnCreate = true;

        /// <summary>
        /// Zero or below re-renders on every call; a positive value allows at most about that many
        /// renders per second, measured against _lastTextureUpdate.
        /// </summary>
        public int targetFrameRate = -1;
        private float _lastTextureUpdate = 0f;

        public RenderTextureFormat Format;
        public int Depth = 24;
        public int MaxPixelLightCount;

        public bool updateOnResize = true;
        private readonly List<Renderer> _meshRenderers = new List<Renderer>();

        /// <summary>
        /// Starting at int.MinValue means the first computed size never matches the previous one.
        /// </summary>
        private int _prevRtWidth = int.MinValue;
        private int _prevRtHeight = int.MinValue;

        /// <summary>
        /// Colors used by the fade-in tween started when a texture is created.
        /// </summary>
        private Color _textureStartColor = Color.clear;
        private Color _textureTargetColor = Color.white;

        private Camera _renderCamera;

        #region Manual call

        /// <summary>
        /// Converts the parent UITexture height from NGUI virtual units to screen pixels. For
        /// example, a screen 1080 high with activeHeight 720 gives a factor of 1.5, so a height of
        /// 200 becomes 300, rounded to the nearest pixel.
        /// </summary>
        public float GetRenderTexHeight() {
            var parentUiTexture = NGUITools.FindInParents<UITexture>(transform);
            var factor = Screen.height / (float)UIRoot.list[0].activeHeight;
            return (int)(parentUiTexture.height * factor + 0.5f);
        }

        /// <summary>
        /// With the start and target colors set to the same value, the creation tween runs without
        /// a visible color change.
        /// </summary>
        public void SetTargetColor(Color targetColor) {
            _textureStartColor = targetColor;
            _textureTargetColor = targetColor;
        }

        public void UpdateRenderTexture() {
            if (uiTexture == null) {
                return;
            }

            // A hidden widget frees a dynamic texture so it can be rebuilt at the current size
            // later; a static texture is kept.
            if (!uiTexture.isActiveAndEnabled) {
                if (@dynamic) {
                    ReleaseRenderTarget();
                }

                return;
            }


            // Creates or resizes the target before any render, which ensures _rt and _renderCamera
            // are set for the lines below.
            UpdateRenderTarget();

            if (@dynamic) {
                // For example, with targetFrameRate 30 a render happens only once more than about
                // 0.033 s have passed since the last one.
                if (targetFrameRate <= 0 || Time.time - _lastTextureUpdate > 1f / targetFrameRate) {
                    _rt.DiscardContents();
                    UpdateTexture();
                }
            }

            if (SaveToPng) {
                // One-shot flag: it is cleared before writing so only a single image is saved per
                // request.
                SaveToPng = false;
                WriteDebugImage(_rt);
            }
        }

        #endregion

        #region Unity

        private void Awake() {
            // A component disabled at Awake never collects its renderers, so it will not toggle
            // them later.
            if (!enabled) {
                return;
            }

            CollectRenderers();

            if (Application.isPlaying) {
                // In play mode the rig stays hidden except during UpdateTexture's render; in edit
                // mode it stays visible.
                ShowVisuals(false);
            }
        }

        private void Start() {
            if (uiTexture == null) {
                uiTexture = NGUITools.FindInParents<UITexture>(transform);

                if (uiTexture == null) {
                    Debug.LogWarning("UIRenderTexture error: parent object should have UITexture component", this);
                }
            }

            AssumeWorldScale();
        }

        private void OnEnable() {
            if (GameClient.Instance != null) {
                // Registers this component's MaxPixelLightCount while it is enabled; OnDisable
                // removes the registration.
                GameClient.Instance.ClientQualityWrapper.RegisterRequirementPixelLightCount(this, MaxPixelLightCount);
            }
        }

        private void OnDisable() {
            if (GameClient.Instance != null) {
                GameClient.Instance.ClientQualityWrapper.ReleaseRequirementPixelLightCount(this);
            }

            ReleaseRenderTarget();
        }

        private void Update() {
            if (manualUpdate) {
                return;
            }

            UpdateRenderTexture();
        }

        /// <summary>
        /// Detaches the camera before the texture is destroyed. It also clears the widget so it
        /// does not show a destroyed texture. _renderCamera is always set whenever _rt exists,
        /// because both are assigned in CreateRenderTarget.
        /// </summary>
        public void ReleaseRenderTarget() {
            if (_rt == null) {
                return;
            }

            _renderCamera.targetTexture = null;
            _rt.Release();
            Destroy(_rt);
            _rt = null;
            uiTexture.alpha = 0f;
            uiTexture.mainTexture = null;
        }

        #endregion

        /// <summary>
        /// Uses the same pixel conversion as GetRenderTexHeight. The texture is created when it is
        /// missing or when the computed size differs from the stored one. A static texture is
        /// rendered right after creation, since UpdateRenderTexture never renders it again.
        /// </summary>
        private void UpdateRenderTarget() {
            var factor = Screen.height / (float)UIRoot.list[0].activeHeight;
            var width = (int)(uiTexture.width * factor + 0.5f);
            var height = (int)(uiTexture.height * factor + 0.5f);
            var hasChanged = width != _prevRtWidth ||
                             height != _prevRtHeight && updateOnResize;
            if (_rt != null && !hasChanged) {
                return;
            }

            CreateRenderTarget(width, height);
            _prevRtWidth = width;
            _prevRtHeight = height;

            if (!@dynamic) {
                UpdateTexture();
            }
        }

        /// <summary>
        /// The rig is visible only around Render, so it appears in the texture and nowhere else.
        /// SceneAmbientChange, when set, is applied before the render and undone after it.
        /// </summary>
        private void UpdateTexture() {
            ShowVisuals(true);
            if (SceneAmbientChange != null) {
                SceneAmbientChange.ChangeTo(0f);
                _renderCamera.Render();
                SceneAmbientChange.ChangeBack(0f);
            } else {
                _renderCamera.Render();
            }

            ShowVisuals(false);
            _lastTextureUpdate = Time.time;
        }

        private void ShowVisuals(bool show) {
            targetCamera.SetActive(show);
            targetLight.SetActive(show);
            if (_targetLights != null) {
                foreach (var targetLightItem in _targetLights) {
                    targetLightItem.SetActive(show);
                }
            }

            ShowRenderers(show);
        }

        /// <summary>
        /// Runs only from Awake, so renderers added afterwards are never toggled by ShowRenderers.
        /// </summary>
        private void CollectRenderers() {
            var renderers = GetComponentsInChildren<Renderer>(getInactiveRenderers);

            foreach (var r in renderers) {
                _meshRenderers.Add(r);
            }
        }

        private void ShowRenderers(bool show) {
            foreach (var r in _meshRenderers) {
                r.enabled = show;
            }
        }


        /// <summary>
        /// Any previous texture is released and destroyed before being replaced. Anti-aliasing is
        /// clamped to 1–2, so a quality setting of 8 gives 2.
        /// </summary>
        private void CreateRenderTarget(int rtWidth, int rtHeight) {
            if (_rt != null) {
                _rt.Release();
                Destroy(_rt);
            }

            var supportedFormat = QUATELORHelper.GetSupportedFormat(Format);
            _rt = new RenderTexture(rtWidth, rtHeight, Depth, supportedFormat) {
                antiAliasing = Mathf.Clamp(QualitySettings.antiAliasing, 1, 2)
            };
            _rt.Create();

            _renderCamera = targetCamera.GetComponent<Camera>();
            _renderCamera.targetTexture = _rt;

            uiTexture.mainTexture = _rt;
            uiTexture.alpha = 1f;

            // The fade from _textureStartColor to _textureTargetColor over 0.5 s runs only in play
            // mode and only for dynamic textures.
            if (TweenOnCreate && @dynamic && Application.isPlaying) {
                TweenColor.Begin(uiTexture.gameObject, 0.5f, _textureTargetColor);
                uiTexture.gameObject.GetComponent<TweenColor>().from = _textureStartColor;
                uiTexture.gameObject.GetComponent<TweenColor>().enabled = true;
            }
        }

        /// <summary>
        /// Setting Transform.parent keeps the world transform. Detaching first makes the local
        /// scale and position equal to world values, and reattaching keeps them. The rig therefore
        /// renders at world scale one, whatever the UI hierarchy scaling.
        /// </summary>
        private void AssumeWorldScale() {
            var parent = transform.parent;
            transform.parent = null;
            transform.localScale = Vector3.one;
            transform.localPosition = Vector3.up * WorldOriginOffset;
            transform.parent = parent;
        }

        #region Debug

        /// <summary>
        /// Reads the texture through RenderTexture.active into a Texture2D and writes it as a PNG
        /// named after Time.time. The file goes into a Saved folder under the data path's parent in
        /// the editor, or under the parent's parent in a player build.
        /// </summary>
        private void WriteDebugImage(RenderTexture rt) {
            var tex = new Texture2D(rt.width, rt.height, TextureFormat.ARGB32, false);
            RenderTexture.active = rt;
            tex.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
            tex.Apply();

            var fileName = "frame_" + Time.time + ".png";
            string path = null;
            if (Application.isEditor) {
                path = Directory.GetParent(Application.dataPath).ToString();
            } else {
                var parentDirectory = Directory.GetParent(Application.dataPath).Parent;
                if (parentDirectory != null) {
                    path = parentDirectory.ToString();
                }
            }

            var bytes = tex.EncodeToPNG();
            var fs = File.Open(path + "/Saved/" + fileName, FileMode.Create);
            var binary = new BinaryWriter(fs);
            binary.Write(bytes);
            Debug.LogWarning(">>>>>>>>>>>>>>>>>>" + path);
            fs.Close();
        }

        /// <summary>
        /// Editor helper that makes every part of the rig visible for editing, including renderers
        /// that are inactive when getInactiveRenderers is set.
        /// </summary>
        [ContextMenu("Enable Objects")]
        private void EnableObjects() {
            var renderers = GetComponentsInChildren<Renderer>(getInactiveRenderers);

            foreach (var r in renderers) {
                r.enabled = true;
            }

            if (targetObject != null) {
                targetObject.gameObject.SetActive(true);
            }

            if (_targetLights != null) {
                foreach (var targetLightItem in _targetLights) {
                    targetLightItem.SetActive(true);
                }
            }

            if (targetCamera != null) {
                targetCamera.gameObject.SetActive(true);
            }

            if (targetLight != null) {
                targetLight.gameObject.SetActive(true);
            }

            if (targetEffects != null) {
                targetEffects.gameObject.SetActive(true);
            }
        }

        #endregion

        private void OnDestroy() {
            ReleaseRenderTarget();
        }
    }
}
