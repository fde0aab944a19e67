using UnityEngine;

namespace UI.Helpers
{
    /// <summary>
    /// Shortcuts on engine objects the UI sets up: particle colours and rates, material alpha,
    /// showing a transform's object.
    /// </summary>
    public static class UnityObjectsExtensions
    {
        public static void SetStartColor(this ParticleSystem particleSystem, Color color)
        {
            var main = particleSystem.main;
            main.startColor = color;
        }

        public static void SetEmissionRate(this ParticleSystem particleSystem, float rate)
        {
            var emission = particleSystem.emission;
            emission.rateOverTime = rate;
        }

        /// <summary>
        /// Changes only the alpha of the material's main colour.
        /// </summary>
        public static void SetAlpha(this Material material, float alpha)
        {
            var color = material.color;
            color.a = alpha;
            material.color = color;
        }

        public static void SetActive(this Transform transform, bool active)
        {
            transform.gameObject.SetActive(active);
        }
    }
}
