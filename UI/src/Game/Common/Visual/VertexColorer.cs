using UnityEngine;

namespace Game.Common.Visual
{
    /// <summary>
    ///     Simple script to set mesh vertices color to some custom.
    /// </summary>
    public class VertexColorer : MonoBehaviour
    {

        [HideInInspector]
        public bool showInspectorParameters;
        public Color PrimaryVertexColor = Color.white; // custom color to paint vertices.

        public bool WriteAlpha; //is there need to write alpha chanel.
        public bool AutoPaint;
        public bool ColorizeOnStart;

        private Vector3[] _vertices;
        private Color[] _colors;
        private Color[] _oldColors;
        private bool _meshDataInited;

        protected void Start()
        {
            if (ColorizeOnStart)
                ColorizeMeshVertex();
        }

        public void ColorizeMeshVertex()
        {
            // In play mode, .mesh gives a per-object copy. In the editor, sharedMesh is used so
            // that no mesh instance is leaked, but edits there change the asset for every user of
            // the mesh.
            Mesh mesh = Application.isPlaying ? GetComponent<MeshFilter>().mesh : GetComponent<MeshFilter>().sharedMesh;
            ColorizeMeshVertex(mesh, PrimaryVertexColor);
        }

        public void ColorizeMeshVertex(Color vertexColor)
        {
            Mesh mesh = Application.isPlaying ? GetComponent<MeshFilter>().mesh : GetComponent<MeshFilter>().sharedMesh;
            PrimaryVertexColor = vertexColor;
            ColorizeMeshVertex(mesh, vertexColor);
        }

        private void InitMesh(Mesh mesh)
        {
            _vertices = mesh.vertices;
            // Existing vertex colours are kept only so their alpha can be preserved. The array is
            // empty when the mesh has no colours.
            _oldColors = mesh.colors;
            _colors = new Color[_vertices.Length];
            _meshDataInited = true;
        }

        public void ColorizeMeshVertex(Mesh mesh, Color vertexColor)
        {
            if (mesh == null)
            {
                uLogger.Log("No mesh to colorize");
                return;
            }

            // In play mode the mesh data is cached only once, on the first call; outside play mode
            // it is read on every call. Later play-mode calls reuse the arrays even if a different
            // mesh is passed.
            if (!_meshDataInited || !Application.isPlaying)
                InitMesh(mesh);


            for (int i = 0; i < _vertices.Length; i++)
            {
                if (WriteAlpha)
                    _colors[i] = new Color(vertexColor.r, vertexColor.g, vertexColor.b, vertexColor.a);
                else if (_oldColors.Length > 0)
                    _colors[i] = new Color(vertexColor.r, vertexColor.g, vertexColor.b, _oldColors[i].a);
                else
                    _colors[i] = new Color(vertexColor.r, vertexColor.g, vertexColor.b, 1);
            }

            // Assigning mesh.colors replaces the whole colour array, and it must match the vertex
            // count.
            mesh.colors = _colors;
        }
    }
}
