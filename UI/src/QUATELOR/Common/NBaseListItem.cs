/*
 * Release renames the object to "pooledItem" and deactivates it. Subclasses may extend it.
 */
using UnityEngine;

namespace QUATELOR.Common
{
	public abstract class NBaseListItem : MonoBehaviour
	{
		public virtual void Release()
		{
			transform.name = "pooledItem";
			gameObject.SetActive(false);
		}
	}
}
