/*
 * Tracks one pointer's current and previous positions in screen space and on a world plane.
 * Setting a current position moves the old current into the previous slot, and the first set
 * copies the value into both, so the first delta is zero. Reading a current position before it is
 * set throws, because the nullable has no value.
 */
using UnityEngine;

public struct MCAdvancedTouch
{
	private Vector3 prevTouchScreen;
	private Vector3? currTouchScreen;
	public Vector3 PrevTouchScreen
	{
		get{return prevTouchScreen;}
	}
	public Vector3 CurrTouchScreen
	{
		get{return currTouchScreen.Value;}
		set{
			prevTouchScreen = currTouchScreen == null ? value : currTouchScreen.Value;
			currTouchScreen = value;
		}
	}
	
	private Vector3 prevTouchWorld;
	private Vector3? currTouchWorld;
	public Vector3 PrevTouchWorld
	{
		get{return prevTouchWorld;}
	}
	public Vector3 CurrTouchWorld
	{
		get{return currTouchWorld.Value;}
		set{
			prevTouchWorld = (currTouchWorld == null) ? value : currTouchWorld.Value;
			currTouchWorld = value;
		}
	}
	
	/// <summary>
	/// Returns zero until a world position has been set; after that it is the movement since the
	/// last set.
	/// </summary>
	public Vector3 DeltaWorld()
	{
		if(currTouchWorld != null)
			return currTouchWorld.Value - prevTouchWorld;
		else
			return Vector3.zero;
	}
	public float DeltaWorldMagnitude()
	{
		if(currTouchWorld != null)
			return (currTouchWorld.Value - prevTouchWorld).magnitude;
		else
			return 0.0f;
	}
	
	public Vector3 DeltaScreen()
	{
		if(currTouchScreen != null)
			return currTouchScreen.Value - prevTouchScreen;
		else
			return Vector3.zero;
	}
} // MCAdvancedTouch
