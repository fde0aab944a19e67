/*
 * Before the base activation, instantiates every non-null composite prefab as a child of Content,
 * keeping the prefabs' local transforms. Each call adds new copies, and without Content nothing is
 * done at all.
 */
using UnityEngine;

namespace QUATELOR.Common
{
	public class NCompositeRenderTexture : NRenderTexture
	{
		public GameObject[] _compositePrefabs;

		public override void Activate()
		{
			if ((null == Content)
			    || (null == Content.transform))
			{
				return;
			}

			foreach (var prefab in _compositePrefabs)
			{
				if (null != prefab)
				{
					GameObject.Instantiate(prefab, Content.transform, false);
				}
			}

			base.Activate();
		}
	}
}
