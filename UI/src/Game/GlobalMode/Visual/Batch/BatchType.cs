/*
 * Two batching techniques: combining mesh filters, or using a skinned mesh renderer.
 */
namespace Game.GlobalMode.Visual.Batch
{
    public enum BatchType
    {
        MeshFilterCombine,
        SkinnedMeshRenderer
    }
}
