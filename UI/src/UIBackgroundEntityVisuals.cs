/*
 * Shows one kind of backdrop behind a UI entity: a planet, one of three NPC faction objects, or
 * nothing. Each Set method first hides all of them, so at most one stays visible. The planet
 * surface is chosen by shifting the _DiffTex offset, either from a fixed table of eight cells or
 * from a caller-given UV. SetDestroyed toggles a separate list of objects that the clearing
 * methods never touch.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIBackgroundEntityVisuals : MonoBehaviour
{
   
    [SerializeField]
    private Transform _planetTransform;
    [SerializeField]
    private MeshRenderer _planetSurfaceMeshRenderer;

    [SerializeField]
    private Transform _npcMetalTransform;
    [SerializeField]
    private Transform _npcPolymerTransform;
    [SerializeField]
    private Transform _npcAntimatterTransform;

    [SerializeField]
    private List<GameObject> _destroyedObjects;
    /// <summary>
    /// Leaves _destroyedObjects unchanged.
    /// </summary>
    public void SetBackgroundClear()
    {
        _planetTransform.gameObject.SetActive(false);
        _npcMetalTransform.gameObject.SetActive(false);
        _npcPolymerTransform.gameObject.SetActive(false);
        _npcAntimatterTransform.gameObject.SetActive(false);
    }
    /// <summary>
    /// Any faction other than the three listed leaves the background empty.
    /// </summary>
    public void SetBackgroundPirate(SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction npcFaction)
    {
        SetBackgroundClear();
        if (npcFaction == SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction.Metal)
        {
            _npcMetalTransform.gameObject.SetActive(true);
        }
        if (npcFaction == SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction.Polymer)
        {
            _npcPolymerTransform.gameObject.SetActive(true);

        }
        if (npcFaction == SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction.Antimatter)
        {
            _npcAntimatterTransform.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Indices 0–3 step down the left column in quarters of V, and 4–7 do the same at U 0.5. Any
    /// other value leaves the previous offset in place.
    /// </summary>
    public void SetBackgroundPlanet(int visualSurfaceTextureIndex)
    {
        SetBackgroundClear();
        _planetTransform.gameObject.SetActive(true);
        if (visualSurfaceTextureIndex == 0)
        {
            // Reading .material gives this renderer its own material instance, so the offset does
            // not affect other renderers that share the material.
            _planetSurfaceMeshRenderer.material.SetTextureOffset("_DiffTex", new Vector2(0.00f,0.00f));
        }
        if (visualSurfaceTextureIndex == 1)
        {
            _planetSurfaceMeshRenderer.material.SetTextureOffset("_DiffTex", new Vector2(0.00f, 0.25f));
        }
        if (visualSurfaceTextureIndex == 2)
        {
            _planetSurfaceMeshRenderer.material.SetTextureOffset("_DiffTex", new Vector2(0.00f, 0.50f));
        }
        if (visualSurfaceTextureIndex == 3)
        {
            _planetSurfaceMeshRenderer.material.SetTextureOffset("_DiffTex", new Vector2(0.00f, 0.75f));
        }
        if (visualSurfaceTextureIndex == 4)
        {
            _planetSurfaceMeshRenderer.material.SetTextureOffset("_DiffTex", new Vector2(0.50f, 0.00f));
        }
        if (visualSurfaceTextureIndex == 5)
        {
            _planetSurfaceMeshRenderer.material.SetTextureOffset("_DiffTex", new Vector2(0.50f, 0.25f));
        }
        if (visualSurfaceTextureIndex == 6)
        {
            _planetSurfaceMeshRenderer.material.SetTextureOffset("_DiffTex", new Vector2(0.50f, 0.50f));
        }
        if (visualSurfaceTextureIndex == 7)
        {
            _planetSurfaceMeshRenderer.material.SetTextureOffset("_DiffTex", new Vector2(0.50f, 0.75f));
        }
    }
    /// <summary>
    /// Sets the offset directly for surfaces outside the eight-entry table.
    /// </summary>
    public void SetBackgroundPlanet(Vector2 uv)
    {
        SetBackgroundClear();
        _planetTransform.gameObject.SetActive(true);
        _planetSurfaceMeshRenderer.material.SetTextureOffset("_DiffTex", uv);
    }
    /// <summary>
    /// Shows the listed objects when destroyed is true and hides them otherwise.
    /// </summary>
    public void SetDestroyed(bool destroyed)
    {
        _destroyedObjects.ForEach(obj =>
        {
           obj.SetActive(destroyed);
        });
    }
}
