/*
 * Adds or reuses a BloomOptimized component on this object: Play sets it up, Refresh varies its
 * intensity with noise, and Stop disables it. Play must run first, because it is what assigns the
 * bloom reference that the other two methods use.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Manages a pulsing BloomOptimized effect on this object.
/// </summary>
public class BloomController : MonoBehaviour
{
    public float Intensity;
    public float PulseSpeed;
    public float PulseAmplitude;

    BloomOptimized _bloom;
    Shader _bloomShader;

    /// <summary>
    /// Overwrites any inspector values of the three public fields with fixed defaults before the
    /// bloom is created.
    /// </summary>
    public void Play(Shader bloomShader)
    {
        Intensity = 1.5f;
        PulseSpeed = 1.0f;
        PulseAmplitude = 0.4f;
        _bloomShader = bloomShader;
        CreateBloom();
    }

    public void Stop()
    {
        _bloom.enabled = false;
    }

    public void Refresh()
    {
        if (!_bloom.enabled)
            return;

        float t = Time.time * PulseSpeed;
        // Perlin noise sampled at time times PulseSpeed gives a smooth value of roughly 0 to 1,
        // which is mapped to about -1 to 1. With Play's defaults the intensity drifts between
        // about 1.1 and 1.9.
        float x = Mathf.PerlinNoise(t, t) * 2.0f - 1.0f;
        _bloom.intensity = Intensity + x * PulseAmplitude;
    }

    void CreateBloom()
    {
        _bloom = GetComponent<BloomOptimized>();

        if (_bloom == null)
        {
            _bloom = gameObject.AddComponent<BloomOptimized>();
        }

        _bloom.fastBloomShader = _bloomShader;
        _bloom.enabled = true;
        _bloom.threshold = 0.08f;
        _bloom.intensity = Intensity;
        _bloom.blurSize = 5.0f;
        _bloom.blurIterations = 2;
    }
}
