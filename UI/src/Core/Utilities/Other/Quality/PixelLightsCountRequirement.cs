/*
 * While enabled, registers this instance's pixel light count with the client's quality wrapper,
 * and releases it on disable. Both steps are skipped when no game client exists.
 */
using Client;
using UnityEngine;

namespace Core.Utilities.Other.Quality
{
    public class PixelLightsCountRequirement : MonoBehaviour
    {
        [SerializeField] private int _pixelLightsCount = 2;
        void OnEnable()
        {
            if (GameClient.Instance == null)
            {
                return;
            }

            // The serialized count field is passed as the requirement.
            GameClient.Instance.ClientQualityWrapper.RegisterRequirementPixelLightCount(
                this, 
                _pixelLightsCount);
        }

        void OnDisable()
        {
            if (GameClient.Instance == null)
            {
                return;
            }

            GameClient.Instance.ClientQualityWrapper.ReleaseRequirementPixelLightCount(this);
        }
    }
}
