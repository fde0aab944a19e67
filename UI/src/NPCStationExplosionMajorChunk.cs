/*
 * Plain data holder for one major chunk of a station explosion: its transform, timing, direction
 * and debris pose, plus arrays describing its minor chunks.
 */
using System;
using UnityEngine;

public class NPCStationExplosionMajorChunk
{
    // Main Chunk
    public Transform Transform;
    public float EmissionTime;
    public Vector3 Direction;
    public int Index;
    public Transform DebreeTransform;
    public Vector3 DebreeDirection;
    public Vector3 DebreePosition;  
    public Quaternion DebreeRotation;

    // Minor Chunks
    public Transform[] MinorChunkTransforms;
    public float[] MinorChunkEmissionDelay;
    public Vector3[] MinorChunkDefaultPosition;
    public Quaternion[] MinorChunkDefaultRotation;
    public GameObject[] MinorChunkGameObject;
}
