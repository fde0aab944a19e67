/*
 * Empty component with no fields or behaviour of its own.
 */
using UnityEngine;
using DG.Tweening;
using QUATELOR.Common.NAnimation.AnimationWidgets;

public class NQuestWidgetV2 : MonoBehaviour
{
    
}
