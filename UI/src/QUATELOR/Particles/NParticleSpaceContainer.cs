/*
 * Particle container for scene objects: both setup paths run the base Setup and then set every
 * child particle system's shape radius, 3 by default, while the NPC path fixes sorting order 15
 * and no mesh.
 */
using UnityEngine;

namespace QUATELOR.Particles
{
    public class NParticleSpaceContainer : NParticleBaseContainer
    {
        public override void Setup(Transform target, int sortingOrder, Mesh mesh = null)
        {
            base.Setup(target, sortingOrder, mesh); 
            CommonSetup(target);
        }     

        public void NPCHighlightSetup(Transform target, int radius = 3)
        {          
            base.Setup(target, 15, null);
            CommonSetup(target, radius);
        }

        private void CommonSetup(Transform target,int radius = 3)
        {
            for (int count = 0; count < ParticleSystems.Length; ++count)
            {
                ParticleSystem.ShapeModule shape = ParticleSystems[count].shape;
                shape.radius = radius;
            }
        }
    }
}
