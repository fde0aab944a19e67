/*
 * Holds the settable settings for a ship card: starting view state, fields of view for the normal,
 * locked and stats views, material and shader, dust options, and tween times and eases. Nothing is
 * validated or defaulted here.
 */
using DG.Tweening;
using UnityEngine;

namespace UI.NWidgets.ShipRenderedCard
{
    public class ShipCardParams
    {
        public ShipViewState StartState { get; set; }
        public float RelativeUnitDistance { get; set; }
        public Material LockedMaterial { get; set; }
        public Shader BloomShader { get; set; }
        public float NormalFov { get; set; }
        public float LockedFov { get; set; }
        public float StatsFov { get; set; }
        public Color TextureColor { get; set; }
        public Transform DustParticles { get; set; }
        public float SwitchTime { get; set; }
        public float UnlockTime { get; set; }
        public Ease UnlockEase { get; set; }
        public Ease SwitchShipEase { get; set; }
        public bool ShowDust { get; set; }
        public bool IsLarger { get; set; }
    }
}
