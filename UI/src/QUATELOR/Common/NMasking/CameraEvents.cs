/*
 * Forwards a camera's LateUpdate, OnPreCull, OnPreRender and OnPostRender callbacks to assignable
 * delegates, passing this object's Camera component. Unity invokes the render callbacks on scripts
 * attached to a camera object. Those callbacks log every call, while LateUpdate logs only when its
 * handler is set.
 */
using UnityEngine;

namespace QUATELOR.Common.NMasking
{
	public class CameraEvents : MonoBehaviour
	{
		public delegate void EventHandler(Camera cam);

		public EventHandler OnPostRenderHandler;
		public EventHandler OnPreRenderHandler;
		public EventHandler OnPreCullHandler;
		public EventHandler OnLateUpdateHandler;

		private void LateUpdate()
		{
			if ( null == this.OnLateUpdateHandler )
			{
				return;
			}
		    
			Debug.Log( this.name + " > " + "LateUpdate" );
			this.OnLateUpdateHandler( this.GetComponent<Camera>() );
		}

		void OnPostRender()
		{
			Debug.Log( this.name + " > " + "OnPostRender" );
			if ( null != OnPostRenderHandler )
			{
				OnPostRenderHandler( GetComponent<Camera>() );
			}
		}

		void OnPreRender()
		{
			Debug.Log( this.name + " > " + "OnPreRender" );
			if ( null != OnPreRenderHandler )
			{
				OnPreRenderHandler( GetComponent<Camera>() );
			}
		}

		void OnPreCull()
		{
			Debug.Log( this.name + " > " + "OnPreCull" );
			if ( null != OnPreCullHandler )
			{
				OnPreCullHandler( GetComponent<Camera>() );
			}
		}
	}
}
