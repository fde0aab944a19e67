/*
 * Each frame, if the object is not on the "RenderObjects" layer, moves it and every child holding
 * a Renderer onto that layer; once it matches, the frame returns early.
 */
using UnityEngine;

namespace QUATELOR.Widgets.Deprecated.NTutorial
{
	public class NTutorialBotLayerKeeper : MonoBehaviour
	{
		private int _renderObjectsLayer;
		
		// Use this for initialization
		protected void Start ()
		{
			_renderObjectsLayer = LayerMask.NameToLayer("RenderObjects");
		}
		
		// Update is called once per frame
		protected void Update ()
		{
			if(gameObject.layer == _renderObjectsLayer)
				return;

			gameObject.layer = _renderObjectsLayer;

			
			Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
			for (int i = 0; i < renderers.Length; i++) 
			{
				renderers[i].gameObject.layer = _renderObjectsLayer;
			}
		}
	}
}
