/*
 * Spins this object about its local axis at speed degrees per second.
 */
using UnityEngine;

namespace Game.Common.Visual
{
	public class Rotation : MonoBehaviour
	{
		public float speed;
		public Vector3 axis = Vector3.up;

		void Update()
		{
			transform.Rotate (axis, speed * Time.deltaTime, Space.Self);
		}
	}
}
