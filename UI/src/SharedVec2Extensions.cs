using SA.Shared.Logic.Transferable.MapLogic;
using UnityEngine;

/// <summary>
/// Converts shared map positions to Unity vectors.
/// </summary>
public static class SharedVec2Extensions
{
    public static Vector2 ToVec2(this SharedVec2 vector)
    {
        return new Vector2(vector.X, vector.Y);
    }
}
