/*
 * An empty MonoBehaviour that adds no behaviour of its own.
 */
using UnityEngine;

namespace Core.ErrorHandling
{
	public class ReporterCoroutine : MonoBehaviour
	{
	}
}
