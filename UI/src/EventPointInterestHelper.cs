/*
 * Holds an event type, context text, target transform and permanence flag.
 */
using SA.Shared.Logic.Parameters;
using UnityEngine;

public class EventPointInterestHelper
{
	public EventType EventType;
	public string Context;
	public Transform Target;
	public bool IsPermanent;
}
