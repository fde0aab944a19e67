/*
 * Scales the tint alpha of each particle system under this object by the inherited Alpha value,
 * relative to that system's own starting tint alpha. The ParticleSystems getter rescans the
 * children and, when the set has changed, records each system's default _TintColor alpha in a
 * dictionary. OnLateUpdate runs SetParticleTransparency only when Alpha has moved since the last
 * apply. SetAlpha then writes Alpha times the recorded default into each renderer's material.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QUATELOR.Common.NAnimation.Animated
{
	[ExecuteInEditMode]
	public class AnimatedAlphaParticleWidget : AnimatedAlpha
	{
		/// <summary>
		/// Replaced by the getter when it is null or the child count changes, and never saved with
		/// the component.
		/// </summary>
		[System.NonSerialized] private ParticleSystem[] _particleSystems;

		private readonly Dictionary<ParticleSystem, float> _defaultParticleSystemsAlphas =
			new Dictionary<ParticleSystem, float>();

		/// <summary>
		/// Starts at -1, so the first OnLateUpdate applies any alpha other than -1.
		/// </summary>
		private float _lastAlpha = -1.0f;

		protected ParticleSystem[] ParticleSystems
		{
			get
			{
				// Includes inactive children and runs on every access, but the cache is replaced
				// only when it is null or its length differs.
				ParticleSystem[] cachedParticleSystems = GetComponentsInChildren<ParticleSystem>(true);
				bool hasChanges = false;
				if (_particleSystems == null)
				{
					_particleSystems = cachedParticleSystems;
					hasChanges = true;
				}

				if (_particleSystems.Length != cachedParticleSystems.Length)
				{
					_particleSystems = cachedParticleSystems;
					hasChanges = true;
				}

				if (hasChanges)
				{
					for (int i = 0; i < _particleSystems.Length; i++)
					{
						if (_defaultParticleSystemsAlphas == null || _particleSystems[i] == null)
						{
							continue;
						}

						Renderer currentRenderer = _particleSystems[i].GetComponent<Renderer>();
						if (currentRenderer == null)
						{
							// A system with no renderer or no shared material ends the scan here,
							// so systems after it get no default alpha on this pass.
							return _particleSystems;
						}

						Material defaultMaterial = _particleSystems[i].GetComponent<Renderer>().sharedMaterial;
						if (defaultMaterial == null)
						{
							return _particleSystems;
						}
                        
						Material material = new Material(defaultMaterial);
                        
						// Shaders without _TintColor record a default of 0.
						var alpha = material.HasProperty("_TintColor") ? material.GetColor("_TintColor").a : 0.0f;
						if (!_defaultParticleSystemsAlphas.ContainsKey(_particleSystems[i]))
						{
							_defaultParticleSystemsAlphas.Add(_particleSystems[i], alpha);
						}
						else
						{
							_defaultParticleSystemsAlphas[_particleSystems[i]] = alpha;
						}
					}
				}

				return _particleSystems;
			}
		}

		protected override void OnLateUpdate()
		{
			if (_lastAlpha.Equals(Alpha))
			{
				return;
			}

			SetParticleTransparency(Alpha);
			base.OnLateUpdate();
		}

		protected void SetParticleTransparency(float alpha)
		{
			if (ParticleSystems != null)
			{
				for (int i = 0; i < ParticleSystems.Length; i++)
				{
					var targetRenderer = ParticleSystems[i].GetComponent<Renderer>();
					SetAlpha(targetRenderer, ParticleSystems[i]);
				}
			}

			_lastAlpha = alpha;
		}

		private void SetAlpha(Renderer targetRenderer, ParticleSystem targetParticleSystem)
		{
			if (!targetRenderer || targetRenderer.material == null)
			{
				return;
			}

			var targetMaterial = targetRenderer.material;
			if (_defaultParticleSystemsAlphas.ContainsKey(targetParticleSystem) &&
			    targetMaterial.HasProperty("_TintColor"))
			{
				var color = targetMaterial.GetColor("_TintColor");
				// Example: a default of 0.5 and Alpha 0.4 give a tint alpha of 0.2. Systems
				// missing from the dictionary are left as they are.
				color.a = Alpha * _defaultParticleSystemsAlphas[targetParticleSystem];
				targetMaterial.SetColor("_TintColor", color);
				targetRenderer.material = targetMaterial;
			}
		}
	}
}
