/*
 * Drives a planet destruction effect made of a mesh, billboards and a shockwave, each under its
 * own child transform. PlayDestruction moves the renderers onto their own material copies, turns
 * on the Animator and plays its "PlanetDestroyedIn" state. While animationPlaying stays true,
 * Update copies the serialized tuning fields into those materials and transforms every frame. Once
 * animationPlaying reads false, Update puts the original shared materials back, turns the Animator
 * off and hides the shockwave. SetPlanetAsDestroyed and RemoveDestructionIn jump straight to the
 * shown or hidden state, and the Edit Animation and Stop Edition menu entries run the same copy
 * loop for tuning without playback.
 */
using DG.Tweening;
using UnityEngine;

namespace Game.GlobalMode.Visual.EntityVisuals
{
    /// <summary>
    /// Start and Update also run outside play mode, so the edit session can push field changes into
    /// the materials.
    /// </summary>
    [ExecuteInEditMode]

    public class PlanetDestructionEffectVisuals : MonoBehaviour
    {
        public Transform PlanetDestructionMeshTransform;
        public Transform PlanetDestructionBillboardsTransform;
        public Transform PlanetDestructionHologrammLod0Transform;
        public Transform PlanetDestructionHologrammLod1Transform;
        public Transform PlanetBillboadDestroyedTransform;
        public Transform PlanetShockwaveTransform;
        public Transform PlanetDebreesBackTransform;
        public Transform PlanetDebreesFrontTransform;

        /// <summary>
        /// Per-renderer material copies taken by SetAnimationMaterials. ApplyChanges writes only to
        /// these, so tuning during playback leaves the shared material assets untouched.
        /// </summary>
        private Material _planetDestructionHologrammLod0Material;
        private Material _planetBillboadDestroyedMaterial;
        private Material _planetShockwaveMaterial;
        private Material _planetDebreesBackMaterial;
        private Material _planetDebreesFrontMaterial;
        /// <summary>
        /// Originals recorded by Init before any copies are taken. SetSourceMaterials assigns them
        /// back to undo SetAnimationMaterials, and they stay null until Init has run.
        /// </summary>
        private Material _planetDestructionHologrammLod0SharedMaterial;
        private Material _planetDestructionHologrammLod1SharedMaterial;
        private Material _planetBillboadDestroyedSharedMaterial;
        private Material _planetShockwaveSharedMaterial;
        private Material _planetDebreesBackSharedMaterial;
        private Material _planetDebreesFrontSharedMaterial;


        /// <summary>
        /// ApplyChanges copies these tuning fields into shader properties and scales on every frame
        /// that the effect is playing or being edited. Range only bounds the inspector slider, so
        /// values set from code reach the materials unclamped.
        /// </summary>
        [Space(32)]
        [SerializeField]
        private Color PlanetBillboardDestroyed_Color;
        [SerializeField]
        private float PlanetBillboardDestroyed_Scale;

        [Space(32)]
        [SerializeField]
        private Color PlanetDestroyedHologrammLOD0_Color1;
        [SerializeField]
        private Color PlanetDestroyedHologrammLOD0_Color2;
        [Range(0, 1)]
        [SerializeField]
        private float PlanetDestroyedHologrammLOD0_Fade;
        [Range(0, 2)]
        [SerializeField]
        private float PlanetDestroyedHologrammLOD0_MinScale;
        [Range(0, 2)]
        [SerializeField]
        private float PlanetDestroyedHologrammLOD0_MaxScale;
        [Range(0, 1)]
        [SerializeField]
        private float PlanetDestroyedHologrammLOD0_Speed;

        [Space(32)]
        [SerializeField]
        private Color PlanetDestructionShockWave_TintColor;
        [SerializeField]
        private Color PlanetDestructionShockWave_ElectronColor;
        [Range(0, 32)]
        [SerializeField]
        private float PlanetDestructionShockWave_WaveColorGradientPower;
        [Range(0, 32)]
        [SerializeField]
        private float PlanetDestructionShockWave_WavePhasePower;
        [Range(0, 32)]
        [SerializeField]
        private float PlanetDestructionShockWave_WaveMult;
        [Range(0, 16)]
        [SerializeField]
        private float PlanetDestructionShockWave_GrungePower;
        [Range(0, 16)]
        [SerializeField]
        private float PlanetDestructionShockWave_GrungeMult;
        [Range(0, 1)]
        [SerializeField]
        private float PlanetDestructionShockWave_WavePosition;

        [Space(32)]
        [Range(0, 1)]
        [SerializeField]
        private float PlanetDebreesBack_Size;
        [SerializeField]
        private Color PlanetDebreesBack_Color;
        [Range(0, 1)]
        [SerializeField]
        private float PlanetDebreesBack_Fade;
        [Range(-5, 5)]
        [SerializeField]
        private float PlanetDebreesBack_RotationSpeed;

        [Space(32)]
        [Range(0, 1)]
        [SerializeField]
        private float PlanetDebreesFront_Size;
        [SerializeField]
        private Color PlanetDebreesFront_Color;
        [Range(0, 1)]
        [SerializeField]
        private float PlanetDebreesFront_Fade;
        [Range(-5, 5)]
        [SerializeField]
        private float PlanetDebreesFront_RotationSpeed;


        [ContextMenu("Play Destruction")]
        public void PlayDestruction()
        {
            // This must come first, so that the material copies exist and animationMaterialsSet is
            // true before Update begins calling ApplyChanges.
            SetAnimationMaterials();

            _animator.enabled = true;

            PlanetDestructionMeshTransform.gameObject.SetActive(true);
            PlanetDestructionBillboardsTransform.gameObject.SetActive(true);
            PlanetShockwaveTransform.gameObject.SetActive(true);

            // This class only ever sets this flag to true. Update keeps applying the fields while
            // it is true, and ends the transition once it reads false.
            animationPlaying = true;

            _animator.Play("PlanetDestroyedIn");
        }

        /// <summary>
        /// Static end state with no playback: the Animator is disabled, mesh and billboards are
        /// shown, the shockwave is hidden and the materials are not touched.
        /// </summary>
        [ContextMenu("Set Planet As Destroyed")]
        public void SetPlanetAsDestroyed()
        {
            _animator.enabled = false;

            PlanetDestructionMeshTransform.gameObject.SetActive(true);
            PlanetDestructionBillboardsTransform.gameObject.SetActive(true);
            PlanetShockwaveTransform.gameObject.SetActive(false);
        }

        /// <summary>
        /// Hides all three parts and stops the Animator. It leaves the materials and
        /// animationPlaying as they are, so after an interrupted play-in Update still restores the
        /// shared materials once animationPlaying turns false.
        /// </summary>
        [ContextMenu("Remove Destruction")]
        public void RemoveDestructionIn()
        {
            _animator.enabled = false;

            PlanetDestructionMeshTransform.gameObject.SetActive(false);
            PlanetDestructionBillboardsTransform.gameObject.SetActive(false);
            PlanetShockwaveTransform.gameObject.SetActive(false);
        }

        private void Start()
        {
            Init();
        }

        private void Update()
        {
            // Three independent checks. The first applies fields during playback. The second fires
            // once after playback, because SetTransitionInEnd clears animationMaterialsSet. The
            // third applies fields during an edit session. ApplyChanges needs the material copies
            // from SetAnimationMaterials to exist before either apply branch runs.
            if (animationPlaying && animationMaterialsSet)
            {
                ApplyChanges();
            }

            // Skipped during an edit session, so editing keeps the copies in place. After
            // StopEdition clears editAnimation while animationMaterialsSet is still true, this
            // branch runs on the next Update and performs the final restore and shockwave hide.
            if (!animationPlaying && animationMaterialsSet && !editAnimation)
            {
                SetTransitionInEnd();
            }

            if (editAnimation)
            {
                ApplyChanges();
            }
        }

        [ContextMenu("Edit Animation")]
        private void EditAnimation()
        {
            // Init runs again to re-record the shared materials and hide everything before copies
            // are taken. The shockwave stays hidden while editing, and only mesh and billboards
            // are shown.
            Init();
            SetAnimationMaterials();

            PlanetDestructionMeshTransform.gameObject.SetActive(true);
            PlanetDestructionBillboardsTransform.gameObject.SetActive(true);

            editAnimation = true;
        }

        [ContextMenu("Stop Edition")]
        private void StopEdition()
        {
            // animationMaterialsSet is left true here, which lets Update run SetTransitionInEnd
            // once more afterwards.
            SetSourceMaterials();

            PlanetDestructionMeshTransform.gameObject.SetActive(false);
            PlanetDestructionBillboardsTransform.gameObject.SetActive(false);

            editAnimation = false;
        }

        private void Init()
        {
            // It must run before any material copies are taken. After a renderer's material has
            // been read, its sharedMaterial returns the copy, so recording later would store
            // copies instead of originals.
            PlanetDestructionMeshTransform.gameObject.SetActive(false);
            PlanetDestructionBillboardsTransform.gameObject.SetActive(false);
            PlanetShockwaveTransform.gameObject.SetActive(false);

            _planetDestructionHologrammLod0SharedMaterial = PlanetDestructionHologrammLod0Transform.GetComponent<MeshRenderer>().sharedMaterial;
            _planetDestructionHologrammLod1SharedMaterial = PlanetDestructionHologrammLod1Transform.GetComponent<MeshRenderer>().sharedMaterial;
            _planetBillboadDestroyedSharedMaterial = PlanetBillboadDestroyedTransform.GetComponent<MeshRenderer>().sharedMaterial;
            _planetDebreesBackSharedMaterial = PlanetDebreesBackTransform.GetComponent<MeshRenderer>().sharedMaterial;
            _planetDebreesFrontSharedMaterial = PlanetDebreesFrontTransform.GetComponent<MeshRenderer>().sharedMaterial;
            _planetShockwaveSharedMaterial = PlanetShockwaveTransform.GetComponent<MeshRenderer>().sharedMaterial;
        }

        /// <summary>
        /// Ends a play-in: shared materials are restored, the Animator stops and the shockwave is
        /// hidden. Mesh and billboards stay visible, matching the visibility set by
        /// SetPlanetAsDestroyed. Clearing animationMaterialsSet turns off both Update branches that
        /// test it.
        /// </summary>
        private void SetTransitionInEnd()
        {
            SetSourceMaterials();

            _animator.enabled = false;
            PlanetShockwaveTransform.gameObject.SetActive(false);

            animationMaterialsSet = false;
        }

        private void SetSourceMaterials()
        {
            // Assigning the recorded shared material through .material replaces the per-renderer
            // copy on each of the six renderers. This relies on Init having recorded them first.
            PlanetDestructionHologrammLod0Transform.GetComponent<MeshRenderer>().material = _planetDestructionHologrammLod0SharedMaterial;
            PlanetDestructionHologrammLod1Transform.GetComponent<MeshRenderer>().material = _planetDestructionHologrammLod1SharedMaterial;
            PlanetBillboadDestroyedTransform.GetComponent<MeshRenderer>().material = _planetBillboadDestroyedSharedMaterial;
            PlanetDebreesBackTransform.GetComponent<MeshRenderer>().material = _planetDebreesBackSharedMaterial;
            PlanetDebreesFrontTransform.GetComponent<MeshRenderer>().material = _planetDebreesFrontSharedMaterial;
            PlanetShockwaveTransform.GetComponent<MeshRenderer>().material = _planetShockwaveSharedMaterial;
        }

        private void SetAnimationMaterials()
        {
            // Reading .material makes Unity give the renderer its own material copy if it has none
            // yet, and the references kept here are those copies. The flag set below tells Update
            // that ApplyChanges has targets.
            _planetDestructionHologrammLod0Material = PlanetDestructionHologrammLod0Transform.GetComponent<MeshRenderer>().material;
            _planetBillboadDestroyedMaterial = PlanetBillboadDestroyedTransform.GetComponent<MeshRenderer>().material;
            _planetDebreesBackMaterial = PlanetDebreesBackTransform.GetComponent<MeshRenderer>().material;
            _planetDebreesFrontMaterial = PlanetDebreesFrontTransform.GetComponent<MeshRenderer>().material;
            _planetShockwaveMaterial = PlanetShockwaveTransform.GetComponent<MeshRenderer>().material;

            animationMaterialsSet = true;
        }

        private void ApplyChanges()
        {
            // Writes every tuned value on each call instead of tracking changes. A property name
            // the shader lacks has no visible effect, so these names must match the shaders on
            // these renderers.
            _planetDestructionHologrammLod0Material.SetColor("_Color1", PlanetDestroyedHologrammLOD0_Color1);
            _planetDestructionHologrammLod0Material.SetColor("_Color2", PlanetDestroyedHologrammLOD0_Color2);
            _planetDestructionHologrammLod0Material.SetFloat("_MinScale", PlanetDestroyedHologrammLOD0_MinScale);
            _planetDestructionHologrammLod0Material.SetFloat("_MaxScale", PlanetDestroyedHologrammLOD0_MaxScale);
            _planetDestructionHologrammLod0Material.SetFloat("_Speed", PlanetDestroyedHologrammLOD0_Speed);

            _planetBillboadDestroyedMaterial.SetColor("_Color", PlanetBillboardDestroyed_Color);
            PlanetBillboadDestroyedTransform.localScale = new Vector3(PlanetBillboardDestroyed_Scale, PlanetBillboardDestroyed_Scale, PlanetBillboardDestroyed_Scale);

            _planetShockwaveMaterial.SetColor("_TintColor", PlanetDestructionShockWave_TintColor);
            _planetShockwaveMaterial.SetColor("_ElectronColor", PlanetDestructionShockWave_ElectronColor);
            _planetShockwaveMaterial.SetFloat("_WaveColorGradientPower", PlanetDestructionShockWave_WaveColorGradientPower);
            _planetShockwaveMaterial.SetFloat("_WavePhasePower", PlanetDestructionShockWave_WavePhasePower);
            _planetShockwaveMaterial.SetFloat("_WaveMult", PlanetDestructionShockWave_WaveMult);
            _planetShockwaveMaterial.SetFloat("_GrungePower", PlanetDestructionShockWave_GrungePower);
            _planetShockwaveMaterial.SetFloat("_GrungeMult", PlanetDestructionShockWave_GrungeMult);
            _planetShockwaveMaterial.SetFloat("_WavePosition", PlanetDestructionShockWave_WavePosition);

            // Sizes become uniform scales: PlanetDebreesBack_Size 0.3 gives localScale (0.3, 0.3,
            // 0.3).
            PlanetDebreesBackTransform.localScale = new Vector3(PlanetDebreesBack_Size, PlanetDebreesBack_Size, PlanetDebreesBack_Size);
            _planetDebreesBackMaterial.SetColor("_Color", PlanetDebreesBack_Color);

            PlanetDebreesFrontTransform.localScale = new Vector3(PlanetDebreesFront_Size, PlanetDebreesFront_Size, PlanetDebreesFront_Size);
            _planetDebreesFrontMaterial.SetColor("_Color", PlanetDebreesFront_Color);
        }


        private bool inited;
        /// <summary>
        /// editAnimation is true between EditAnimation and StopEdition. animationMaterialsSet is
        /// true from SetAnimationMaterials until SetTransitionInEnd.
        /// </summary>
        public bool animationPlaying;
        private bool animationMaterialsSet;
        private bool editAnimation;

        /// <summary>
        /// PlayDestruction is the only method that enables it. SetPlanetAsDestroyed,
        /// RemoveDestructionIn and SetTransitionInEnd disable it.
        /// </summary>
        [SerializeField] private Animator _animator;
    }
}
