/*
 * Plays a building level-up effect: a shock wave and god light mesh pair, shared by every building
 * through one static transform, plus an optional distortion on the building's own material. Awake
 * creates the shared effect once, copies its materials once and looks up its two children. After a
 * short delay, PlayLevelUp moves the effect under this building, turns on this object's children
 * and triggers the Animator. While animationPlaying is true, Update copies the Bld_, Swv2_ and
 * Gdl2_ fields into the materials every frame. InterruptAnimation, which OnDisable also runs,
 * zeroes the wave positions and hides the renderers.
 */
using Core;
using Core.Resources.Dynamic;
using Game.Common.Visual;
using UnityEngine;

namespace Game.LocalMode.Visual
{
	public class BuildingLevelUpFxControl : MonoBehaviour
    {
        /// <summary>
        /// Gates both the per-frame material writes in Update and the reset work in
        /// InterruptAnimation.
        /// </summary>
        public bool animationPlaying;

        /// <summary>
        /// Set at the end of Awake; Update and OnDisable do nothing before then.
        /// </summary>
        public bool isInitialized;

        /// <summary>
        /// Building material for the distortion; it is optional, and every use is null-checked.
        /// </summary>
        public Material _buildingMat;

        public Material _shockWaveMat;

        public Material _godLightMat;

        private Animator _currentAnimator;

        public Transform BuildingTransform;

        public Transform ShockWaveTransform;

        public Transform GodLightTransform;

        public MeshRenderer BuildingTransformMR;

        public SkinnedMeshRenderer BuildingTransformSMR;

        public MeshRenderer ShockWaveTransformMR;

        public MeshRenderer GodLightTransformMR;

        /// <summary>
        /// Value given to the building's mesh and skinned renderers in Awake and on every frame
        /// while the animation plays.
        /// </summary>
        public bool BuildingOn;

        public bool ShockWaveOn;

        public bool GodLightOn;

        /// <summary>
        /// One effect object serves all instances; whichever building plays moves it under itself,
        /// so it appears at one building at a time.
        /// </summary>
        public static Transform WaveAndGodLightTransform;

        /// <summary>
        /// Range attributes only limit the inspector sliders; values set from code are not clamped.
        /// </summary>
        [Range(0f, 32f)]
        public float Bld_OffsetPower;

        [Range(0f, 128f)]
        public float Bld_DistortNormalMult;

        public float Bld_DistortOffsetX;

        public float Bld_DistortOffsetY;

        public float Bld_DistortOffsetZ;

        public float Bld_DistortOffsetW;

        public Color Bld_DistortColor;

        [Range(0f, 128f)]
        public float Bld_DistortColorPower;

        [Range(0f, 1f)]
        public float Bld_DistortColorOffset;

        [Range(0f, 1f)]
        public float Bld_DistortPosition;

        [Range(0f, 128f)]
        public float Swv_BumpAmt;

        public Color Swv_TintColor;

        public Color Swv_ElectronColor;

        [Range(0f, 32f)]
        public float Swv_WavePhasePower;

        [Range(0f, 32f)]
        public float Swv_WavePhasePower2;

        [Range(0f, 128f)]
        public float Swv_WaveMult;

        [Range(0f, 128f)]
        public float Swv_WaveMult2;

        [Range(-1f, 1f)]
        public float Swv_Wave2Offset;

        [Range(0f, 1f)]
        public float Swv_WavePosition;

        [Range(0f, 32f)]
        public float Gdl_DistortNormalPower;

        [Range(0f, 128f)]
        public float Gdl_DistortNormalMult;

        public Color Gdl_Color1;

        public Color Gdl_Color2;

        public Color Gdl_BeamColor;

        [Range(0f, 32f)]
        public float Gdl_BeamPower;

        [Range(0f, 128f)]
        public float Gdl_BeamMult;

        [Range(0f, 1f)]
        public float Gdl_BeamContribution;

        public float Gdl_DirectDistortX;

        public float Gdl_DirectDistortY;

        public float Gdl_DirectDistortZ;

        public float Gdl_DirectDistortW;

        [Range(0f, 1f)]
        public float Gdl_OverallAlpha;

        [Range(0f, 1f)]
        public float Gdl_DistortPositionNormal;

        [Range(0f, 128f)]
        public float Swv2_BumpAmt;

        public Color Swv2_TintColor;

        public Color Swv2_ElectronColor;

        [Range(0f, 32f)]
        public float Swv2_WaveColorGradientPower;

        [Range(0f, 32f)]
        public float Swv2_WavePhasePower;

        [Range(0f, 128f)]
        public float Swv2_WaveMult;

        [Range(0f, 32f)]
        public float Swv2_MaskGrungeTransformX;

        [Range(0f, 32f)]
        public float Swv2_MaskGrungeTransformY;

        public float Swv2_MaskGrungeTransformZ;

        public float Swv2_MaskGrungeTransformW;

        [Range(0f, 32f)]
        public float Swv2_GrungePower;

        [Range(0f, 32f)]
        public float Swv2_GrungeMult;

        [Range(0f, 1f)]
        public float Swv2_WavePosition;

        public Color Gdl2_Color1;

        public Color Gdl2_Color2;

        [Range(0f, 1f)]
        public float Gdl2_OverallAlpha;

        [Range(0f, 32f)]
        public float Gdl2_WavePower;

        [Range(0f, 32f)]
        public float Gdl2_WaveMult;

        [Range(0f, 1f)]
        public float Gdl2_WavePosition;

        /// <summary>
        /// Last state applied by SetChildrenActive, used to skip repeated SetActive calls.
        /// </summary>
        private bool _childrenActive;

        protected void Awake()
        {
            _currentAnimator = GetComponent<Animator>();
            // Kept off so nothing plays until StartAnimation enables it.
            _currentAnimator.enabled = false;
            // Null means no earlier instance has built the shared effect.
            bool firstInstance = WaveAndGodLightTransform == null;
            if (firstInstance)
            {
                MainResources mainResources = MainApplication.Instance.MainResources;
                GameObject waveAndGodLight = mainResources.GetAndCreate("DynamicContent/LocalMap/BuildingsObjects/Effects/FXWaveGodlight").Instance;
                // Created inactive; it becomes visible once it is reparented under a building
                // whose children are activated.
                waveAndGodLight.SetActive(false);
                WaveAndGodLightTransform = waveAndGodLight.transform;
                WaveAndGodLightTransform.parent = transform;
            }
            // The effect's child order is relied on: index 0 is the god light and index 1 is the
            // shock wave.
            GodLightTransform = WaveAndGodLightTransform.GetChild(0);
            ShockWaveTransform = WaveAndGodLightTransform.GetChild(1);
            ShockWaveTransformMR = ShockWaveTransform.GetComponent<MeshRenderer>();
            GodLightTransformMR = GodLightTransform.GetComponent<MeshRenderer>();
            Renderer shockWaveRenderer = ShockWaveTransform.GetComponent<Renderer>();
            Renderer godLightRenderer = GodLightTransform.GetComponent<Renderer>();
            // The first Awake copies the shared materials, so this instance's SetFloat calls do not
            // edit the asset. The shared object keeps that copy, and every
            // instance uses that copy.
            if (firstInstance)
            {
                shockWaveRenderer.sharedMaterial = new Material(shockWaveRenderer.sharedMaterial);
                godLightRenderer.sharedMaterial = new Material(godLightRenderer.sharedMaterial);
            }
            // Read after the copy, so every instance holds the shared copies and not the asset.
            _shockWaveMat = ShockWaveTransform.GetComponent<Renderer>().sharedMaterial;
            _godLightMat = GodLightTransform.GetComponent<Renderer>().sharedMaterial;
            if (BuildingTransformMR != null)
            {
                BuildingTransformMR.enabled = BuildingOn;
            }
            if (BuildingTransformSMR != null)
            {
                BuildingTransformSMR.enabled = BuildingOn;
            }
            // Both effect meshes start hidden; only Update enables them, during playback.
            ShockWaveTransformMR.enabled = false;
            GodLightTransformMR.enabled = false;
            isInitialized = true;
        }

        public void PlayLevelUp()
        {
            // Returns at once; the effect starts after the 0.3 s wait inside StartAnimation.
            StartCoroutine("StartAnimation");
        }

        protected System.Collections.IEnumerator StartAnimation()
        {
            yield return new WaitForSeconds(0.3f);
            FineChildPlacer fcp = GetComponent<FineChildPlacer>();
            // The shared effect is moved here from wherever the last building left it.
            WaveAndGodLightTransform.position = transform.position;
            WaveAndGodLightTransform.parent = transform;
            // Activating this object's children also activates the shared effect, which is now one
            // of them.
            SetChildrenActive(true);
            fcp.SetAllTransforms(WaveAndGodLightTransform, 0);
            _currentAnimator.enabled = true;
            // The trigger name must match a parameter in the Animator controller.
            _currentAnimator.SetTrigger("PlayLevelUp");
        }

        public void InterruptAnimation()
        {
            // Because the effect materials are shared, this guard keeps a disable on an idle
            // building from zeroing them.
            if (!animationPlaying)
            {
                return;
            }
            if (_currentAnimator != null)
            {
                _currentAnimator.StopPlayback();
            }
            // Zeroing the positions returns the wave, light and distortion to their start state
            // for the next play.
            _shockWaveMat.SetFloat("_WavePosition", 0f);
            _godLightMat.SetFloat("_DistortPositionNormal", 0f);
            if (_buildingMat != null)
            {
                _buildingMat.SetFloat("_DistortPosition", 0f);
            }
            if (BuildingTransformMR != null)
            {
                BuildingTransformMR.enabled = false;
            }
            GodLightTransformMR.enabled = false;
            ShockWaveTransformMR.enabled = false;
            // Clearing the flag makes the next Update deactivate this object's children.
            animationPlaying = false;
            if (_currentAnimator != null)
            {
                _currentAnimator.enabled = false;
            }
        }

        protected void OnDestroy()
        {
            // The shared effect is detached so it outlives the building that last parented it.
            if (WaveAndGodLightTransform != null && WaveAndGodLightTransform.parent == transform)
            {
                WaveAndGodLightTransform.parent = null;
            }
        }

        public void OnDisable()
        {
            // Before Awake finishes, the shared materials are not yet assigned.
            if (isInitialized)
            {
                InterruptAnimation();
            }
        }

        protected void Update()
        {
            if (!isInitialized)
            {
                return;
            }
            // Values are written every frame, not once, so changes to these fields during playback
            // show up immediately.
            if (animationPlaying)
            {
                // Cheap on repeat calls, because SetChildrenActive returns when the state is
                // unchanged.
                SetChildrenActive(true);
                if (_buildingMat != null)
                {
                    _buildingMat.SetFloat("_OffsetPower", Bld_OffsetPower);
                    _buildingMat.SetFloat("_DistortNormalMult", Bld_DistortNormalMult);
                    // The four offset fields are packed into one vector in X, Y, Z, W order.
                    _buildingMat.SetVector("_DistortOffset", new Vector4(Bld_DistortOffsetX, Bld_DistortOffsetY, Bld_DistortOffsetZ, Bld_DistortOffsetW));
                    _buildingMat.SetColor("_DistortColor", Bld_DistortColor);
                    _buildingMat.SetFloat("_DistortColorPower", Bld_DistortColorPower);
                    _buildingMat.SetFloat("_DistortColorOffset", Bld_DistortColorOffset);
                    _buildingMat.SetFloat("_DistortPosition", Bld_DistortPosition);
                }
                if (BuildingTransformMR != null)
                {
                    BuildingTransformMR.enabled = BuildingOn;
                }
                if (BuildingTransformSMR != null)
                {
                    BuildingTransformSMR.enabled = BuildingOn;
                }
                ShockWaveTransformMR.enabled = true;
                _shockWaveMat.SetFloat("_BumpAmt", Swv2_BumpAmt);
                _shockWaveMat.SetColor("_TintColor", Swv2_TintColor);
                _shockWaveMat.SetColor("_ElectronColor", Swv2_ElectronColor);
                _shockWaveMat.SetFloat("_WaveColorGradientPower", Swv2_WaveColorGradientPower);
                _shockWaveMat.SetFloat("_WavePhasePower", Swv2_WavePhasePower);
                _shockWaveMat.SetVector("_MaskGrungeTransform", new Vector4(Swv2_MaskGrungeTransformX, Swv2_MaskGrungeTransformY, Swv2_MaskGrungeTransformZ, Swv2_MaskGrungeTransformW));
                _shockWaveMat.SetFloat("_WaveMult", Swv2_WaveMult);
                _shockWaveMat.SetFloat("_GrungePower", Swv2_GrungePower);
                _shockWaveMat.SetFloat("_GrungeMult", Swv2_GrungeMult);
                _shockWaveMat.SetFloat("_WavePosition", Swv2_WavePosition);
                GodLightTransformMR.enabled = true;
                _godLightMat.SetColor("_Color1", Gdl2_Color1);
                _godLightMat.SetColor("_Color2", Gdl2_Color2);
                _godLightMat.SetFloat("_OverallAlpha", Gdl2_OverallAlpha);
                _godLightMat.SetFloat("_WavePower", Gdl2_WavePower);
                _godLightMat.SetFloat("_WaveMult", Gdl2_WaveMult);
                _godLightMat.SetFloat("_WavePosition", Gdl2_WavePosition);
            }
            else
            {
                // When idle, this object's children are turned off, including the shared effect if
                // it is parented here.
                SetChildrenActive(false);
            }
        }

        private void SetChildrenActive(bool shouldBeActive)
        {
            if (_childrenActive == shouldBeActive)
            {
                return;
            }
            // Iterating a Transform visits its direct children only.
            foreach (Transform item in transform)
            {
                item.gameObject.SetActive(shouldBeActive);
            }
            _childrenActive = shouldBeActive;
        }
    }
}
