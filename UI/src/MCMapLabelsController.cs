/*
 * An empty component with no members or behaviour.
 */
using UnityEngine;

public class MCMapLabelsController : MonoBehaviour
{
} // MCMapLabelsController
