/// <summary>
/// Visual effects, with None as 0 followed by three NPC explosion effects.
/// </summary>
public enum VisualEffectType
{
    None,
    NPCExplosionAnimatterFX,
    NPCExplosionPolymerFX,
    NPCExplosionMetalFX
}
