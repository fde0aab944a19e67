/*
 * Editor context-menu tool that adds preview meshes under marker objects in the loaded scene and
 * removes them again. GenerateDummys scans the active GameObjects for two marker names. Under each
 * match it instantiates the matching prefab, resets its local transform so it sits exactly on the
 * marker, and renames the copy. DeleteDummys finds those renamed copies and destroys them at once.
 * Generating twice adds a second copy under each marker, because nothing checks for an existing
 * mesh.
 */
using Core.Utilities.GameObject;
using UnityEngine;

namespace Game.LocalMode.Behaviour.RepairBots
{
    public class RepairSystemUtility : MonoBehaviour
    {

        [SerializeField]
        private GameObject repairDronrDummy;

        [SerializeField]
        private GameObject repairDroneFloorDummy;

        [ContextMenu("GenerateDummys")]
        void GenerateDummys()
        {
            // The copies get names that differ from both marker names, so neither loop picks up
            // meshes it has just created.
            foreach (GameObject go in FindObjectsOfType(typeof(GameObject)) as GameObject[])
            {
                if (go.name == "repairDronrDummy")
                {
                    // Instantiating with a parent and then resetting position, rotation and scale
                    // puts the mesh at the marker's origin with the marker's orientation.
                    var dummyMesh = GameObjectUtilities.Instantiate(repairDronrDummy, go.transform);
                    dummyMesh.transform.localPosition = Vector3.zero;
                    dummyMesh.transform.localRotation = Quaternion.identity;
                    dummyMesh.transform.localScale = Vector3.one;
                    dummyMesh.name = "repairDronrDummyMesh";
                }
            }

            foreach (GameObject go in FindObjectsOfType(typeof(GameObject)) as GameObject[])
            {
                if (go.name == "repairDroneFloorDummy")
                {
                    // This mesh is parented afterwards with SetParent, but the local values set
                    // next overwrite the kept world pose, so the result matches the first loop.
                    var dummyMesh = GameObjectUtilities.Instantiate(repairDroneFloorDummy);
                    dummyMesh.transform.SetParent(go.transform);
                    dummyMesh.transform.localPosition = Vector3.zero;
                    dummyMesh.transform.localRotation = Quaternion.identity;
                    dummyMesh.transform.localScale = Vector3.one;
                    dummyMesh.name = "repairDroneFloorDummyMesh";
                }
            }
        }
        
        [ContextMenu("DeleteDummys")]
        void DeleteDummys()
        {
            // DestroyImmediate is needed because a context-menu call runs in edit mode, where
            // deferred Destroy is not allowed.
            GameObject[] gos = FindObjectsOfType(typeof(GameObject)) as GameObject[];
            for (int i = 0; i < gos.Length; i++)
            {
                if (gos[i].name == "repairDronrDummyMesh")
                {
                    DestroyImmediate(gos[i]);
                }
            }

            // The scene is queried again so that objects destroyed in the first pass are not in
            // the second array.
            gos = FindObjectsOfType(typeof(GameObject)) as GameObject[];
            for (int i = 0; i < gos.Length; i++)
            {
                if (gos[i].name == "repairDroneFloorDummyMesh")
                {
                    DestroyImmediate(gos[i]);
                }
            }
        }
    }
}
