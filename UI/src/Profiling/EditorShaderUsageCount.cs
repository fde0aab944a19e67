/*
 * Counts how many materials use each shader across all active Renderers in the scene and logs the
 * totals as one error entry, sorted from least to most used. The snapshot runs from the
 * component's context menu or by holding S while pressing D.
 */
using System.Linq;
using System.Text;
using UnityEngine;

namespace Profiling
{
    public class EditorShaderUsageCount : MonoBehaviour
    {
        [ContextMenu("Snapshot")]
        public void Snapshot()
        {
            var shaderCounts = new System.Collections.Generic.Dictionary<string, int>();
            var renderers = FindObjectsOfType<Renderer>();
            // Each renderer yields its whole materials array, so a renderer with several materials
            // counts once for each.
            var materials = renderers.Select(r => r.materials);
            foreach (var m in materials)
            {
                foreach (var mat in m)
                {
                    var name = mat.shader.name;
                    if (!shaderCounts.ContainsKey(name))
                    {
                        shaderCounts.Add(name, 0);
                    }

                    shaderCounts[name]++;
                }
            }

            var counts = shaderCounts.Select(r => r).ToList();
            // Ascending order places the most used shaders at the end of the log.
            counts.Sort((a, b) => a.Value.CompareTo(b.Value));
            var builder = new StringBuilder();
            foreach (var s in counts)
            {
                builder.AppendFormat("{0}: {1}\n", s.Key, s.Value);
            }

            Debug.LogError(builder.ToString());
        }

        void Update()
        {
            // GetKeyDown is true only on the frame D is pressed, so holding both keys logs once
            // per press.
            if (Input.GetKey(KeyCode.S) && Input.GetKeyDown(KeyCode.D))
            {
                Snapshot();
            }
        }

        void Start()
        {
            // The component's GameObject survives scene loads, so snapshots can be taken in any
            // later scene.
            DontDestroyOnLoad(this);
        }
    }
}
