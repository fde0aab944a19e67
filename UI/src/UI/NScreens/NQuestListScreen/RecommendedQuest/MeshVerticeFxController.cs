using UnityEngine;

namespace UI.NScreens.NQuestListScreen.RecommendedQuest
{
    /// <summary>
    /// Puts spark effects on the surface of a unit's mesh: each Reposition moves the given spark to a random vertex of
    /// the mesh set up last (in world space).
    /// </summary>
    public class MeshVerticeFxController : MonoBehaviour
    {
        private MeshFilter _meshFilter;
        private Vector3[] _vertices;

        public void Setup(MeshFilter meshFilter)
        {
            _meshFilter = meshFilter;
            var mesh = meshFilter != null ? meshFilter.sharedMesh : null;
            _vertices = mesh != null ? mesh.vertices : null;
        }

        public void Reposition(Transform spark)
        {
            if (spark == null || _meshFilter == null || _vertices == null || _vertices.Length == 0)
            {
                return;
            }

            var vertex = _vertices[Random.Range(0, _vertices.Length)];
            spark.position = _meshFilter.transform.TransformPoint(vertex);
        }
    }
}
