/*
 * Tints a nebula mesh through its vertex colors, always computed from a stored snapshot of the
 * original colors so repeated tints never compound. The additive and multiply modes combine a
 * given color with the snapshot, and the restore mode writes the snapshot back. Each call reads
 * every vertex attribute, clears the mesh, then reassigns the attributes with the new colors.
 */
using UnityEngine;

namespace Game.GlobalMode.Visual.EntityVisuals
{
    public class SmallNebulaVisuals : MonoBehaviour
    {
        #region Colorize

        /// <summary>
        /// Static, so the snapshot taken by the first instance that colorizes serves every
        /// instance. Each mesh colored from it needs no more vertices than the snapshot has colors.
        /// </summary>
        private static Color[] _sourceColors;
        private Mesh _mesh;

        private void StoreSorceColors()
        {
            // MeshFilter.mesh gives this object its own mesh copy, so recoloring leaves the shared
            // mesh asset unchanged.
            _mesh = GetComponent<MeshFilter>().mesh;
            if (_mesh != null && _sourceColors == null) _sourceColors = _mesh.colors;
        }


        public void ColorizeMeshVertexAdditive(Color vertexColor)
        {
            // The first call on an instance fetches its mesh, and also takes the snapshot if none
            // exists yet.
            if (_sourceColors == null || _mesh == null) StoreSorceColors();
            if (_sourceColors == null) return;

            if (_mesh != null)
            {
                Vector3[] vertices = _mesh.vertices;
                Color[] colors = new Color[vertices.Length];
                Vector2[] uv = _mesh.uv;
                int[] triangles = _mesh.triangles;
                Vector3[] normals = _mesh.normals;
                Vector4[] tangents = _mesh.tangents;

                // Attributes are copied out beforehand because Clear drops all of them. Vertices
                // are set again before triangles because Unity checks triangle indices against the
                // current vertex count.
                _mesh.Clear();

                for (int i = 0; i < vertices.Length; i++)
                    colors[i] = new Color(vertexColor.r + _sourceColors[i].r, vertexColor.g + _sourceColors[i].g,
                        vertexColor.b + _sourceColors[i].b, vertexColor.a * _sourceColors[i].a);

                _mesh.Clear();
                _mesh.vertices = vertices;
                _mesh.normals = normals;
                _mesh.tangents = tangents;
                _mesh.colors = colors;
                _mesh.uv = uv;
                _mesh.triangles = triangles;
            }
            else uLogger.Log("No mesh to colorize", uLogLevel.Warning);
        }

        public void ColorizeMeshVertexMultiply(Color vertexColor)
        {
            if (_sourceColors == null || _mesh == null) StoreSorceColors();
            if (_sourceColors == null) return;

            if (_mesh != null)
            {
                Vector3[] vertices = _mesh.vertices;
                Color[] colors = new Color[vertices.Length];
                Vector2[] uv = _mesh.uv;
                int[] triangles = _mesh.triangles;
                Vector3[] normals = _mesh.normals;
                Vector4[] tangents = _mesh.tangents;

                _mesh.Clear();

                // Every channel is multiplied, so a white tint (1, 1, 1, 1) leaves the source
                // colors unchanged.
                for (int i = 0; i < vertices.Length; i++)
                    colors[i] = new Color(vertexColor.r * _sourceColors[i].r, vertexColor.g * _sourceColors[i].g,
                        vertexColor.b * _sourceColors[i].b, vertexColor.a * _sourceColors[i].a);

                _mesh.Clear();
                _mesh.vertices = vertices;
                _mesh.normals = normals;
                _mesh.tangents = tangents;
                _mesh.colors = colors;
                _mesh.uv = uv;
                _mesh.triangles = triangles;
            }
            else uLogger.Log("No mesh to colorize", uLogLevel.Warning);
        }

        /// <summary>
        /// Unlike the two tint methods, this one never fetches the mesh or snapshot itself. It does
        /// nothing before any snapshot exists. It logs a warning on an instance that has never
        /// colorized while another instance holds the snapshot.
        /// </summary>
        public void ColorizeMeshVertexRestoreSource()
        {
            if (_sourceColors != null)
            {
                if (_mesh != null)
                {
                    Vector3[] vertices = _mesh.vertices;
                    Color[] colors = new Color[vertices.Length];
                    Vector2[] uv = _mesh.uv;
                    int[] triangles = _mesh.triangles;
                    Vector3[] normals = _mesh.normals;
                    Vector4[] tangents = _mesh.tangents;


                    _mesh.Clear();

                    for (int i = 0; i < vertices.Length; i++)
                        colors[i] = new Color(_sourceColors[i].r, _sourceColors[i].g, _sourceColors[i].b,
                            _sourceColors[i].a);

                    _mesh.Clear();
                    _mesh.vertices = vertices;
                    _mesh.normals = normals;
                    _mesh.tangents = tangents;
                    _mesh.colors = colors;
                    _mesh.uv = uv;
                    _mesh.triangles = triangles;
                }
                else uLogger.Log("No mesh to colorize", uLogLevel.Warning);
            }
        }

        #endregion
    }
}
