/*
 * Draws all fleet lines of one type as a single mesh, with each line as a strip of three quads
 * built from its Start, End, Scale and colours. ReconstructMesh rebuilds the full mesh, while
 * UpdateMesh only moves vertices and UVs when the line width changes. The controller adds lines to
 * FleetLines and calls SetDirty, or queues lines in FleetLinesToRemove; Update drains that queue,
 * destroys the dropped lines' objects and rebuilds when needed. Init must run before the mesh
 * methods, because it finds the controller on the parent and the MeshFilter here.
 */
using System;
using System.Collections.Generic;
using Core.ErrorHandling;
using SA.Shared.Logic.Utilities;
using UnityEngine;

namespace Game.GlobalMode.Visual.Fleets {
    public class FleetLineGroup : MonoBehaviour {
        public FleetLineGroupType FleetLineGroupType;

        /// <summary>
        /// Order matters: mesh slot i belongs to FleetLines[i], and the limit keeps the first
        /// entries.
        /// </summary>
        public List<FleetLine> FleetLines = new List<FleetLine>(); // To reconstruct the mesh

        /// <summary>
        /// Filled by the controller and drained on this group's next Update, which also destroys
        /// each line's game object.
        /// </summary>
        public Queue<FleetLine> FleetLinesToRemove = new Queue<FleetLine>();

        private FleetLineController _fleetLineController;

        private Mesh _mesh;
        private MeshFilter _meshFilter;
        private Vector3[] _vertices;
        private Vector2[] _uv;

        private float _currentLineScale;
        private float _oldLinesScale;
        private bool _isDirty;
        private float _cachedSpeed;
        private Material _material;

        /// <summary>
        /// Read lazily from sharedMaterial. The controller's Init first reads Renderer.material, so
        /// this is that renderer's own instance and changes here affect only this group.
        /// </summary>
        private Material Material => _material == null
            ? _material = GetComponent<Renderer>().sharedMaterial
            : _material;

        /// <summary>
        /// Length at each end of a line, in world units, over which the colour changes; lines
        /// shorter than twice this get no separate end sections.
        /// </summary>
        [SerializeField]
        private float _fadeDistance = 2f;
        public Color Color = Color.gray;
        public float LinesScale = 1f;
        private float LinesOpacity = 1f;
        private float ArrowsOpacity = .8f;

        private int _limit = -1;

        public int CurrentLineCount
        {
            get;
            private set;
        }

        public void UpdateMaterial(float textureInterpolator)
        {
            var isCloseToSystemMap = Mathf.Abs(textureInterpolator) <= Mathf.Epsilon;

            // _Fade takes ArrowsOpacity when the switch value is 0 (near) and LinesOpacity
            // otherwise.
            Material.SetFloat("_Fade", isCloseToSystemMap ? ArrowsOpacity : LinesOpacity);

            Material.SetFloat("_NearFarSwitch", textureInterpolator);

            // Runs an update right away, so a pending removal or scale change is applied together
            // with the new material values.
            Update();
        }

        /// <summary>
        /// Called by Unity each frame and directly by UpdateMaterial; any exception is logged and
        /// swallowed, so later frames still run.
        /// </summary>
        [ContextMenu("Update")]
        public void Update() {
            try {
                UpdateInternal();
            } catch (Exception e) {
                GameError.Silent(GameErrorType.Excp, "Fleet Update Excp", e.ToString());
            }
        }

        private void UpdateInternal()
        {
            bool removedAny = false;
            // A dequeued line is destroyed even if it is no longer in FleetLines. The mesh is
            // rebuilt only if something was actually removed or SetDirty was called.
            while (FleetLinesToRemove.Count > 0)
            {
                var fl = FleetLinesToRemove.Dequeue();
                if (FleetLines.Remove(fl))
                    removedAny = true;

                if (fl != null && fl.gameObject != null)
                    Destroy(fl.gameObject);
            }
            if (removedAny || _isDirty) {
                ReconstructMesh();

                _isDirty = false;
            }

            _currentLineScale = LinesScale * _fleetLineController.GlobalLinesScale;
            if (Math.Abs(_oldLinesScale - _currentLineScale) > 0.00001f) {
                // A new scale is applied only when it equals the value seen on the previous
                // update, so it must hold for two updates in a row. For example, when
                // GlobalLinesScale goes to 1.2 with LinesScale 1, the first update stores 1.2 and
                // the second calls UpdateMesh and sets _Speed to (1 − 1.2) × the multiplier. The
                // initial float.MinValue makes the first pass only record.
                if (Math.Abs(_lastUpdatelineScale - _currentLineScale) < float.Epsilon) {
                    UpdateMesh();
                    _oldLinesScale = _currentLineScale;
                    var currentSpeed = (1f - _currentLineScale) * _fleetLineController.GlobalLinesSpeedMultiplier;
                    Material.SetFloat("_Speed", currentSpeed);
                }

                _lastUpdatelineScale = _currentLineScale;
            }
        }

        /// <summary>
        /// Scale seen on the previous update while it still differed from the applied one.
        /// </summary>
        private float _lastUpdatelineScale = float.MinValue;
        private float _multiplier = 1;

        /// <summary>
        /// A negative limit means no cap; the mesh is rebuilt immediately.
        /// </summary>
        public void SetLimit(int limit) {
            _limit = limit;
            ReconstructMesh();
        }

        /// <summary>
        /// Builds a new mesh with 8 vertices and 18 indices (6 triangles) per line. Only the first
        /// limit lines are filled and EnemyUnimportant lines are skipped; unfilled slots stay zero.
        /// Each drawn line's direction, perpendiculars and length are stored on it for UpdateMesh
        /// to reuse.
        /// </summary>
        public void ReconstructMesh()
        {
            var vertCount = FleetLines.Count * 8;
            var vertices = new Vector3[vertCount];
            var normals = new Vector3[vertCount];
            var uv = new Vector2[vertCount];
            var colors = new Color[vertCount];
            var uv2s = new Vector2[vertCount];
            var indices = new int[FleetLines.Count * 3 * 3 * 2];
            CurrentLineCount = FleetLines.Count;
            // For example, 5 lines with _limit 3 gives 3, while _limit −1 or any value above 5
            // gives 5.
            var limit = CurrentLineCount < _limit || _limit < 0 ? CurrentLineCount : _limit;
            for (var i = 0; i < limit; ++i) {
                var fleetLine = FleetLines[i];
                if (fleetLine.FleetLineGroupType == FleetLineGroupType.EnemyUnimportant) {
                    // Skips only this line. Its slots stay zero and form degenerate triangles.
                    continue;
                }

                var direction = (fleetLine.End - fleetLine.Start).normalized;
                var distance = Vector3.Distance(fleetLine.Start, fleetLine.End);

                fleetLine.distance = distance;
                // Perpendiculars in the XY plane, found by turning the direction ±90° about Z; the
                // strip extends Scale × _currentLineScale to each side.
                var dotLeft = Quaternion.AngleAxis(-90, Vector3.forward) * direction;
                var dotRight = Quaternion.AngleAxis(90, Vector3.forward) * direction;

                fleetLine.dir = direction;
                fleetLine.dirLeft = dotLeft;
                fleetLine.dirRight = dotRight;

                var arrowStart = 0f;
                var fadeDist = fleetLine.distance;
                // With _fadeDistance 2, a 10-unit line gets end sections from 0 to 2 and from 8 to
                // 10, so fadeFrom is 0.2 and fadeTo 0.8. A 3-unit line is below 4, so arrowStart
                // is 0 and fadeDist is 3; the end quads then collapse and only the middle quad has
                // area.
                var isNotFading = fleetLine.distance < 2f * _fadeDistance;

                if (!isNotFading) {
                    arrowStart = _fadeDistance;
                    fadeDist = fleetLine.distance - _fadeDistance;
                }

                var fadeFrom = arrowStart / fleetLine.distance;
                var fadeTo = fadeDist / fleetLine.distance;

                // Left and right vertex pairs sit at the start, at arrowStart, at fadeDist and at
                // the end of the line.
                vertices[8 * i] = fleetLine.Start + dotLeft * (fleetLine.Scale * _currentLineScale);
                vertices[8 * i + 1] = fleetLine.Start + dotRight * (fleetLine.Scale * _currentLineScale);
                vertices[8 * i + 2] = fleetLine.Start + direction * arrowStart + dotLeft * (fleetLine.Scale * _currentLineScale);
                vertices[8 * i + 3] = fleetLine.Start + direction * arrowStart + dotRight * (fleetLine.Scale * _currentLineScale);
                vertices[8 * i + 4] = fleetLine.Start + direction * fadeDist + dotLeft * (fleetLine.Scale * _currentLineScale);
                vertices[8 * i + 5] = fleetLine.Start + direction * fadeDist + dotRight * (fleetLine.Scale * _currentLineScale);
                vertices[8 * i + 6] = fleetLine.End + dotLeft * (fleetLine.Scale * _currentLineScale);
                vertices[8 * i + 7] = fleetLine.End + dotRight * (fleetLine.Scale * _currentLineScale);

                // Three quads of two triangles each join pairs 0-1 to 2-3, 2-3 to 4-5, and 4-5 to
                // 6-7.
                indices[18 * i] = 8 * i; //  structure of the line
                indices[18 * i + 1] = 8 * i + 2;
                indices[18 * i + 2] = 8 * i + 1;
                indices[18 * i + 3] = 8 * i + 1;
                indices[18 * i + 4] = 8 * i + 2;
                indices[18 * i + 5] = 8 * i + 3;
                indices[18 * i + 6] = 8 * i + 2;
                indices[18 * i + 7] = 8 * i + 4;
                indices[18 * i + 8] = 8 * i + 3;
                indices[18 * i + 9] = 8 * i + 3;
                indices[18 * i + 10] = 8 * i + 4;
                indices[18 * i + 11] = 8 * i + 5;
                indices[18 * i + 12] = 8 * i + 5;
                indices[18 * i + 13] = 8 * i + 4;
                indices[18 * i + 14] = 8 * i + 6;
                indices[18 * i + 15] = 8 * i + 5;
                indices[18 * i + 16] = 8 * i + 6;
                indices[18 * i + 17] = 8 * i + 7;

                for (var j = 0; j < 8; j++) {
                    normals[8 * i + j] = new Vector3(0, 0, -1);
                }

                // The outer pairs take the start and end colours. The middle pairs take Color, or
                // ColorStart when the line is too short to fade.
                colors[8 * i] = fleetLine.ColorStart;
                colors[8 * i + 1] = fleetLine.ColorStart;

                var linecolor = isNotFading ? fleetLine.ColorStart : fleetLine.Color;

                colors[8 * i + 2] = linecolor;
                colors[8 * i + 3] = linecolor;
                colors[8 * i + 4] = linecolor;
                colors[8 * i + 5] = linecolor;

                colors[8 * i + 6] = fleetLine.ColorEnd;
                colors[8 * i + 7] = fleetLine.ColorEnd;

                // U runs along the line, one unit per full strip width (2 × size), and is centred
                // on zero. For example, distance 10 and size 0.5 give fixedDistance 10 and
                // edgeSolidUVX 5, so U is −5, −3, 3 and 5 at the four pairs; V is 0 on the left
                // edge and 1 on the right.
                var size = (fleetLine.Scale * _currentLineScale);
                var fixedDistance = (fleetLine.distance / size) * 0.5f;
                var edgeSolidUVX = fixedDistance * 0.5f;

                var lineStartUVX = (fixedDistance * fadeFrom) - edgeSolidUVX;
                var lineEndUVX = (fixedDistance * fadeTo) - edgeSolidUVX;

                uv[8 * i] = new Vector2(-edgeSolidUVX, 0);
                uv[8 * i + 1] = new Vector2(-edgeSolidUVX, 1);
                uv[8 * i + 6] = new Vector2(fixedDistance - edgeSolidUVX, 0);
                uv[8 * i + 7] = new Vector2(fixedDistance - edgeSolidUVX, 1);

                uv[8 * i + 2] = new Vector2(lineStartUVX, 0);
                uv[8 * i + 3] = new Vector2(lineStartUVX, 1);

                uv[8 * i + 4] = new Vector2(lineEndUVX, 0);
                uv[8 * i + 5] = new Vector2(lineEndUVX, 1);

                // Every vertex carries the line's Speed in uv2.x for the shader.
                for (var j = 0; j < 8; j++) {
                    uv2s[8 * i + j] = new Vector2(fleetLine.Speed, 1);
                }
            }

            // The old mesh is destroyed at once, assets included, so repeated rebuilds do not pile
            // up meshes.
            if (_mesh != null) {
                DestroyImmediate(_mesh, true);
            }

            _mesh = new Mesh();
            _mesh.name = "FleetLineGroup Mesh";
            _meshFilter.mesh = _mesh;
            _mesh.vertices = vertices;
            _mesh.uv = uv;
            _mesh.triangles = indices;
            _mesh.normals = normals;
            _mesh.colors = colors;
            _mesh.uv2 = uv2s;

            _vertices = new Vector3[vertCount];
            // Cached copies that UpdateMesh edits, sized by this rebuild.
            _vertices = _mesh.vertices;
            _uv = _mesh.uv;
        }

        /// <summary>
        /// Moves vertices and UVs for the current line width, reusing the direction, perpendiculars
        /// and length cached by ReconstructMesh; colours, triangles and uv2 keep their built
        /// values. FleetLines must not have grown since the last rebuild, because the cached arrays
        /// have the size it had then.
        /// </summary>
        [ContextMenu("UpdateMesh")]
        public void UpdateMesh()
        {
            if (FleetLines == null) {
                return;
            }

            CurrentLineCount = FleetLines.Count;
            var limit = CurrentLineCount < _limit || _limit < 0 ? CurrentLineCount : _limit;
            for (var i = 0; i < limit; ++i) {
                var fleetLine = FleetLines[i];
                if (fleetLine.FleetLineGroupType == FleetLineGroupType.EnemyUnimportant) {
                    continue;
                }

                var dotLeft = fleetLine.dirLeft;
                var dotRight = fleetLine.dirRight;

                var arrowStart = 0f;
                var fadeDist = fleetLine.distance;
                if (fleetLine.distance >= 2f * _fadeDistance) {
                    arrowStart = _fadeDistance;
                    fadeDist = fleetLine.distance - _fadeDistance;
                }

                var fadeFrom = arrowStart / fleetLine.distance;
                var fadeTo = fadeDist / fleetLine.distance;

                _vertices[8 * i] = fleetLine.Start + dotLeft * (fleetLine.Scale * _currentLineScale);
                _vertices[8 * i + 1] = fleetLine.Start + dotRight * (fleetLine.Scale * _currentLineScale);
                _vertices[8 * i + 2] = fleetLine.Start + fleetLine.dir * arrowStart + dotLeft * (fleetLine.Scale * _currentLineScale);
                _vertices[8 * i + 3] = fleetLine.Start + fleetLine.dir * arrowStart + dotRight * (fleetLine.Scale * _currentLineScale);
                _vertices[8 * i + 4] = fleetLine.Start + fleetLine.dir * fadeDist + dotLeft * (fleetLine.Scale * _currentLineScale);
                _vertices[8 * i + 5] = fleetLine.Start + fleetLine.dir * fadeDist + dotRight * (fleetLine.Scale * _currentLineScale);
                _vertices[8 * i + 6] = fleetLine.End + dotLeft * (fleetLine.Scale * _currentLineScale);
                _vertices[8 * i + 7] = fleetLine.End + dotRight * (fleetLine.Scale * _currentLineScale);

                var size = (fleetLine.Scale * _currentLineScale);
                var fixedDistance = (fleetLine.distance / size) * 0.5f;
                var edgeSolidUVX = fixedDistance * 0.5f;

                var lineStartUVX = (fixedDistance * fadeFrom) - edgeSolidUVX;
                var lineEndUVX = (fixedDistance * fadeTo) - edgeSolidUVX;

                _uv[8 * i] = new Vector2(-edgeSolidUVX, 0);
                _uv[8 * i + 1] = new Vector2(-edgeSolidUVX, 1);
                _uv[8 * i + 6] = new Vector2(fixedDistance - edgeSolidUVX, 0);
                _uv[8 * i + 7] = new Vector2(fixedDistance - edgeSolidUVX, 1);

                _uv[8 * i + 2] = new Vector2(lineStartUVX, 0);
                _uv[8 * i + 3] = new Vector2(lineStartUVX, 1);

                _uv[8 * i + 4] = new Vector2(lineEndUVX, 0);
                _uv[8 * i + 5] = new Vector2(lineEndUVX, 1);
            }

            _mesh.vertices = _vertices;
            _mesh.uv = _uv;
            _meshFilter.mesh = _mesh;
        }

        /// <summary>
        /// Requires a FleetLineController on the parent and a MeshFilter here. Reading
        /// MeshFilter.mesh yields this filter's own copy, which is destroyed before the first mesh
        /// is built from FleetLines.
        /// </summary>
        public void Init() {
            _fleetLineController = transform.parent.GetComponent<FleetLineController>();
            _meshFilter = GetComponent<MeshFilter>();
            if (_meshFilter.mesh != null) {
                Destroy(_meshFilter.mesh);
            }

            ReconstructMesh();
        }

        /// <summary>
        /// Defers the rebuild to the next Update, so all lines added before it cost one rebuild.
        /// </summary>
        public void SetDirty() {
            _isDirty = true;
        }
    }
}
