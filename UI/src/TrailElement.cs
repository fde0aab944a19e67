/*
 * A serializable container of per-trail settings and runtime state, with no methods of its own.
 * Several settings default to -2 instead of zero, and the highlight switches default to true.
 */
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TrailElement
{
	/// <summary>
	/// Random spread of the trail's end and start positions; both start at -2.
	/// </summary>
	public float toPositionRandomSpread = -2;
	public float fromPositionRandomSpread = -2;
	public bool fromHighlights = true;
	public bool fromHighlightUseUI = true;
	public float fromHighlightSizeX = -2;
	public float fromHighlightSizeY = -2;
	public float fromHighlightPlaySpeed = -2;

	/// <summary>
	/// Highlight options at the target end, in the same layout as the start-end options above, plus
	/// a duration.
	/// </summary>
	public bool toHighlights = true;
	public bool toHighlightUseUI = true;
	public float toHighlightSizeX = -2;
	public float toHighlightSizeY = -2;
	public float toHighlightPlaySpeed = -2;
	public float toHighlightDuration = -2;
	public float Size;
	public float Length;
	public int TrailPointsBudget;
	public int OvershootCount;
	public float Speed;
	public float CurrentHeadSpeedOffset;
	public float CurrentTailSpeed;
	/// <summary>
	/// The start and end of the trail can each be given as a Transform, a center point with an
	/// offset, or a UIRect.
	/// </summary>
	public Transform fromTransform;
	public Transform toTransform;
	public Vector3 fromCenter;
	public Vector3 toCenter;
	public Vector3 fromOffset;
	public Vector3 toOffset;
	public bool randomFromOffset;
	public UIRect fromRect;
	public UIRect toRect;
	/// <summary>
	/// Per-point data for the trail, held as separate lists of positions, path positions,
	/// transparency positions and directions.
	/// </summary>
	public List<Vector3> TrailPointPositions;
	public List<float> TrailPointPathPositions;
	public List<float> TrailPointTransparencyPosition;
	public List<Vector3> TrailPointDirections;
	public bool dynamicWhileEnqueued = true;

	/// <summary>
	/// Progress and state values, starting at zero or false.
	/// </summary>
	public float currentLength;
	public bool reachedProjectedTarget;
	public float currentDistanceSinceLastsPoint;
	public float distanceToTarget;
	public float targetDistanceSinceLastsPoint;
	public float currentLifeTime;
	public float timeNormalized;
	public float lastPursueDistance;
	public float lastTailDistance;
	public float lastHeadDistance;
	public bool isWondering;
	public bool toVoid;
	public bool fromVoid;
	public float currentIconSize;
	public float currentBlurredSize;
	public float CurrentWonderingTime;
	public float HeadSize;
	public bool prepareForNotInUse;
	public bool inUse;
	public bool targetStep;
	public bool headReachedTarget;



	/// <summary>
	/// Pulse phases of the start and end highlights.
	/// </summary>
	public float fromHighlightPhase;
	public float toHighlightPhase;
}
