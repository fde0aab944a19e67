/*
 * Caches one mark and one chest render object per league level, created on first request from
 * prefab lists. Each request points that object's render texture at a UI texture. Before binding,
 * any pooled object that already feeds that UI texture is released, and an object already feeding
 * another widget releases its old target. As a result each widget shows one object and each object
 * draws into one widget. Dispose destroys every cached object and empties both caches, so later
 * requests instantiate fresh copies.
 */
using System.Collections.Generic;
using System.Linq;
using QUATELOR.Common;
using UI.NScreens.LeagueScreen.Model;
using UnityEngine;

namespace UI.NScreens
{
    public class LeagueRenderObjectsPool : MonoBehaviour
    {
        [SerializeField] private List<GameObject> _markPrefabs;
        [SerializeField] private List<GameObject> _chestPrefabs;

        /// <summary>
        /// At most one instance per level; SetupMark and SetupChest fill these lazily.
        /// </summary>
        private Dictionary<LeagueLevel, BaseRenderObject> _markRenderObjects = new Dictionary<LeagueLevel, BaseRenderObject>();
        private Dictionary<LeagueLevel, BaseRenderObject> _chestRenderObjects = new Dictionary<LeagueLevel, BaseRenderObject>();

        public void SetupMark(UITexture target, LeagueLevel leagueLevel)
        {
            if (!_markRenderObjects.ContainsKey(leagueLevel))
            {
                // Prefab lists are indexed by level value minus one, so element 0 serves level
                // value 1.
                var go = Instantiate(_markPrefabs[(int)leagueLevel - 1]);
                // Parenting to the pool ties the instance's lifetime in the hierarchy to the pool
                // object.
                go.transform.parent = transform;

                var renderObject = go.GetComponent<LeagueMarkRenderObject>();
                _markRenderObjects.Add(leagueLevel, renderObject);
            }

            // Done before binding, so if the requested object already targets this widget it is
            // released and then rebound.
            ReleasePrevRenderObject(target);

            var renderedObject = _markRenderObjects[leagueLevel];
            SetTargetTexture(renderedObject, target);
        }

        public BaseRenderObject SetupChest(UITexture target, LeagueLevel leagueLevel)
        {
            if (!_chestRenderObjects.ContainsKey(leagueLevel))
            {
                var go = Instantiate(_chestPrefabs[(int)leagueLevel - 1]);
                go.transform.parent = transform;

                // GetComponent returns null if the prefab lacks the component, and the later
                // lookups would then dereference that null entry.
                var renderObject = go.GetComponent<LeagueChestRenderObject>();
                _chestRenderObjects.Add(leagueLevel, renderObject);
            }

            ReleasePrevRenderObject(target);

            var renderedObject = _chestRenderObjects[leagueLevel];
            SetTargetTexture(renderedObject, target);

            return renderedObject;
        }

        private void ReleasePrevRenderObject(UITexture target)
        {
            //release anyone currently using this texture
            var prevObject = _markRenderObjects.Values.Concat(_chestRenderObjects.Values).FirstOrDefault(m => m.RenderTexture.uiTexture == target);

            if (prevObject != null)
            {
                ReleaseRenderObject(prevObject);
            }
        }

        private void SetTargetTexture(BaseRenderObject renderObject, UITexture targetTexture)
        {
            var uiRenderTex = renderObject.RenderTexture;

            // An object still bound elsewhere gives up its old render target before moving, which
            // blanks the previous widget.
            if (uiRenderTex.uiTexture != null)
            {
                renderObject.RenderTexture.ReleaseRenderTarget();
            }

            renderObject.RenderTexture.uiTexture = targetTexture;
        }

        private void ReleaseRenderObject(BaseRenderObject renderObject)
        {
            if (renderObject == null)
            {
                return;
            }

            renderObject.RenderTexture.ReleaseRenderTarget();
            renderObject.RenderTexture.uiTexture = null;
            // Clears the object's event subscribers so earlier listeners stop hearing it once it
            // is reused.
            renderObject.ClearEvents();
        }


        public void Dispose()
        {
            foreach (var renderObject in _markRenderObjects.Concat(_chestRenderObjects))
            {
                // Destroyed Unity objects compare equal to null, so entries already destroyed
                // elsewhere are skipped.
                if (renderObject.Value == null)
                {
                    continue;
                }

                ReleaseRenderObject(renderObject.Value);
                Destroy(renderObject.Value.gameObject);
            }

            _markRenderObjects.Clear();
            _chestRenderObjects.Clear();
        }
    }
}
