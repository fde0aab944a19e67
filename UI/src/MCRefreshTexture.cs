/*
 * Switches its GameObject off and back on after every frame's updates.
 */
using UnityEngine;

public class MCRefreshTexture : MonoBehaviour {
	void LateUpdate ()
	{
		this.gameObject.SetActive(false);
        this.gameObject.SetActive(true);
	}
}
