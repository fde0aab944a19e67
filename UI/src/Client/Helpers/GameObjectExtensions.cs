/*
 * Extension methods that destroy the materials, and optionally the shared meshes, held by a
 * GameObject's MeshRenderers and MeshFilters before destroying the object itself. The assets are
 * removed at once with DestroyImmediate using allowDestroyingAssets, while Object.Destroy of the
 * GameObject is deferred to the end of the frame.
 */
#region

using System;
using UnityEngine;

#endregion

namespace Client.Helpers
{
	public static class GameObjectExtensions
	{
		/// <summary>
		/// Clears materials, then shared meshes, then schedules the object for destruction.
		/// </summary>
		public static void DestroyWithMaterialsAndSharedMeshes(this GameObject obj)
		{
			ClearMaterials(obj);

			ClearSharedMeshes(obj);

			UnityEngine.Object.Destroy(obj);
		}

		public static void DestroyWithMaterials(this GameObject obj)
		{
			ClearMaterials(obj);
			UnityEngine.Object.Destroy(obj);
		}

		public static void ClearMaterials(this GameObject obj)
		{
			ClearMaterials(obj, false);
		}

		public static void ClearSharedMaterials(this GameObject obj)
		{
			ClearMaterials(obj, true);
		}
		/// <summary>
		/// Walks the renderer on the object and then those returned by GetComponentsInChildren.
		/// isShared selects which material array is destroyed.
		/// </summary>
		private static void ClearMaterials(this GameObject obj, bool isShared)
		{
			var mesh = obj.GetComponent<MeshRenderer>();
			if (mesh != null)
			{
				ClearMaterial(mesh, isShared);
			}

			var meshRenderers = obj.GetComponentsInChildren<MeshRenderer>();
			foreach (var renderer in meshRenderers)
			{
				ClearMaterial(renderer, isShared);
			}
		}

		public static void ClearMaterial(MeshRenderer renderer, bool isShared = false)
		{
			// Reading materials gives the renderer its own material instances. sharedMaterials
			// returns the assets, which other renderers may also use, so destroying them affects
			// every user of those assets.
			var materials = isShared ? renderer.sharedMaterials : renderer.materials;
			foreach (var mat in materials)
			{
				if (mat != null)
				{
					UnityEngine.Object.DestroyImmediate(mat, true);
				}
			}
		}

		/// <summary>
		/// Destroys the shared mesh assets, not copies, on the object and its children, skipping
		/// filters with no mesh.
		/// </summary>
		public static void ClearSharedMeshes(this GameObject obj)
		{
			var mf = obj.GetComponent<MeshFilter>();
			if (mf != null && mf.sharedMesh != null)
			{
				UnityEngine.Object.DestroyImmediate(mf.sharedMesh, true);
			}

			var mfs = obj.GetComponentsInChildren<MeshFilter>();
			foreach (var mesh in mfs)
			{
				if (mesh.sharedMesh != null)
				{
					UnityEngine.Object.DestroyImmediate(mesh.sharedMesh, true);
				}
			}
		}
	}
}
