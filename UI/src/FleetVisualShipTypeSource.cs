/*
 * Inspector settings for one ship type: an id matched by formations, spacing, layout priority,
 * model prefabs and atlas tile resolution.
 */
using System;
using UnityEngine;

[Serializable]
public class FleetVisualShipTypeSource
{
    public string Id;
    public float Scale;
    [Tooltip("Low first - high last")]
    public float FormationPriority;
    public float ZDistance;
    public float XDistance;
    public GameObject Lod0;
    public GameObject Lod1;
    public GameObject Lod1Prerender;
    public int atlasResolution = 128;
}
