/*
 * Base for the particle highlight containers. On first access it caches every child
 * ParticleSystem, inactive ones included, and the first child MeshFilter. Setup assigns the mesh
 * and gives every particle renderer the same sorting order. It then parents the object under the
 * target with unit scale and zero local position, and activates it. Subclasses override Setup and
 * RefreshMesh to change how the mesh and the placement are applied.
 */
using DG.Tweening;
using UI.NParticles;
using UnityEngine;

namespace QUATELOR.Particles
{
    /// <summary>
    /// Контейнер для Partical, хранит ссылки на Partical должен использоваться для всех дочерних контейнеров.
    /// Определяет команды правильного взаимодействия с внешним представлением
    /// </summary>
    public class NParticleBaseContainer : MonoBehaviour
    {
        [SerializeField] protected UnityEngine.Mesh CachedMesh;

        private ParticleSystem[] _particleSystems;
        private MeshFilter _meshFilter;

        protected ParticleSystem[] ParticleSystems
        {
            get
            {
                // The array is filled once and then reused, so particle systems added as children
                // later are never picked up.
                if (_particleSystems == null)
                {
                    _particleSystems = GetComponentsInChildren<ParticleSystem>(true);
                }

                return _particleSystems;
            }
        }

        protected MeshFilter MeshFiltered
        {
            get
            {
                if (_meshFilter == null)
                {
                    _meshFilter = GetComponentInChildren<MeshFilter>(true);
                }

                return _meshFilter;
            }
        }

        public virtual void Setup(Transform target, int sortingOrder, Mesh mesh = null)
        {
            // The mesh is stored before RefreshMesh runs so that an override reads the new value;
            // in the base version a null mesh leaves the filter with no mesh.
            CachedMesh = mesh;
            RefreshMesh();

            for (int count = 0; count < ParticleSystems.Length; ++count)
            {
                ParticleSystems[count].GetComponent<Renderer>().sortingOrder = sortingOrder;
            }

            transform.parent        = target;
            transform.localScale    = Vector3.one;
            transform.localPosition = Vector3.zero;

            gameObject.SetActive(true);
        }

        [ContextMenu("RefreshWithMesh")]
        protected virtual void RefreshMesh()
        {
            MeshFiltered.mesh = CachedMesh;
        }
    }
}
