using Game.GlobalMode.Behaviour.Controllers;
using Game.GlobalMode.Viewport;
using Game.GlobalMode.Visual.Billboard;
using UnityEngine;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Transferable.MapLogic;
using Game.GlobalMode.Helpers;

namespace Game.GlobalMode.Visual.EntityVisuals
{
    /// <summary>
    /// Draws an NPC station and switches between its intact and destroyed models. The public Init
    /// looks up the station's solar system and the viewport, then the private Init stores the
    /// station, shows the model for its state, sets up the billboard, and gives the station its own
    /// copies of the main and debris materials with the sun position in world space. UpdateState
    /// can be called later to re-read the destroyed flag, and HideVisuals hides both models.
    /// </summary>
    public class NPCStationVisuals : EntityVisuals
    {
        public Renderer[] MainRenderers;
        public Renderer[] SubRenderers;
        public Renderer[] FrontRenderers;
        public Renderer[] MiscRenderers;
        public Material MainMaterial;
        public Material SubMaterial;

        [SerializeField]
        protected ManualBillboard Billboard;

        [SerializeField]
        private GameObject _stateDestroyed;
        public GameObject MetalBaseSolid;
        private NpcStation _npcStation;

        private Material _debriesMaterial;
        private Material _baseMaterial;

        public void Start()
        {
            if (MetalBaseSolid != null)
            {
                MetalBaseSolid.SetActive(true);
            }
        }

        public void Init(ModeController controller, NpcStation npcStation)
        {
            var solar = GameClient.Instance.Map.GetSolarInfo(npcStation.SolarId);
            // GetSolarInfo may return null; the private Init then falls back to Vector2.one as the
            // sun position.
            Init(controller.ViewportController, solar, npcStation);
        }

        public void UpdateState()
        {
            _stateDestroyed.SetActive(_npcStation.IsDestroyed);

            MetalBaseSolid.SetActive(!_npcStation.IsDestroyed);
        }

        public void HideVisuals()
        {
            _stateDestroyed.SetActive(false);

            MetalBaseSolid.SetActive(false);
        }

        private void Init(GlobalMapCameraViewport viewport, SolarInfo solarInfo, NpcStation npcStation)
        {
            _npcStation = npcStation;

            _stateDestroyed.SetActive(npcStation.IsDestroyed);

            MetalBaseSolid.SetActive(!_npcStation.IsDestroyed);

            Billboard.Init(viewport);

            var solarPos = solarInfo == null ? Vector2.one : solarInfo.Position.ToVec2();

            var solarPosition = TiledWorldConverter.ConvertToWorldFrom(solarPos);

            // Materials are copied only on the first Init, then shared by all renderers of a
            // group, so a later Init only updates the sun position on the same copies.
            if(_baseMaterial == null)
            {
                _baseMaterial = new Material(MainMaterial);

                for(int i = 0; i < MainRenderers.Length; i++)
                {
                     MainRenderers[i].sharedMaterial = _baseMaterial;
                }
            }

            if(_debriesMaterial == null)
            {
                _debriesMaterial = new Material(SubMaterial);

                for(int i = 0; i < SubRenderers.Length; i++)
                {
                    SubRenderers[i].sharedMaterial = _debriesMaterial;
                }
            }

            // The sun position goes into x and y, with z and w set to 0.
            _baseMaterial.SetVector("_WorldSpaceSunPos", new Vector4(solarPosition.x, solarPosition.y, 0, 0));
            _debriesMaterial.SetVector("_WorldSpaceSunPos", new Vector4(solarPosition.x, solarPosition.y, 0, 0));

            UpdateState();
            // No materials controller is passed here, so the zoom fades get null for it.
            base.Init(viewport, null);
            Activate();
        }
    }
}
