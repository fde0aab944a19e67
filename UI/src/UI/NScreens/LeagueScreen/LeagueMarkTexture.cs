using System;
using System.Collections.Generic;
using QUATELOR.Common;
using UI.NScreens.LeagueScreen.Model;
using UnityEngine;

namespace UI.NScreens.LeagueScreen
{
    /// <summary>
    /// Shows a league mark in a UITexture in one of two ways. With a pool, it hands the widget to
    /// LeagueRenderObjectsPool and keeps nothing. Without one, it instantiates and owns a
    /// LeagueMarkRenderObject and relays that object's transition-completed event. PlayTransition
    /// and Dispose act only on that owned object, so they do nothing after a pooled Setup.
    /// </summary>
    public class LeagueMarkTexture : MonoBehaviour
    {
        public event Action<int> LeagueTransitionCompleted = league => { };

        [SerializeField] private UITexture _targetTexture;
        [SerializeField] private List<GameObject> _renderObjectPrefabs;

        private const string TransitionShaderName = "Unlit/Premultiplied Colored";

        private LeagueMarkRenderObject _renderObject;

        private LeagueRenderObjectsPool _renderPool;

        /// <summary>
        /// True while the target widget shows any texture, whichever path supplied it.
        /// </summary>
        public bool Active => _targetTexture.mainTexture != null;

        public void Setup(LeagueLevel leagueLevel, LeagueRenderObjectsPool renderPool = null)
        {
            // Pooled path returns early: no event relay and no ParentHasChanged refresh happen
            // here.
            if (renderPool != null)
            {
                _renderPool = renderPool;
                _renderPool.SetupMark(_targetTexture, leagueLevel);
                return;
            }

            // The owned object is created once and reused by later Setup calls, even with a
            // different level.
            if (_renderObject == null)
            {

                // Indexed directly by the level value, unlike the pool, which subtracts one.
                var prefab = _renderObjectPrefabs[(int)leagueLevel];

                if (prefab == null)
                {
                    GetComponent<UIWidget>().ParentHasChanged();
                    return;
                }

                var renderObject = Instantiate(prefab);
                _renderObject = renderObject.GetComponent<LeagueMarkRenderObject>();
            }

            // Removing before adding keeps a single subscription across repeated Setup calls.
            _renderObject.LeagueTransitionCompleted -= OnRenderObjectTransitionCompleted;
            _renderObject.LeagueTransitionCompleted += OnRenderObjectTransitionCompleted;

            _renderObject.RenderTexture.uiTexture = _targetTexture;
            _renderObject.Setup(leagueLevel);

            GetComponent<UIWidget>().ParentHasChanged();
        }

        private void OnRenderObjectTransitionCompleted(int league)
        {
            LeagueTransitionCompleted?.Invoke(league);
        }

        public void PlayTransition(LeagueLevel leagueLevel)
        {
            // Shader.Find returns null when the shader isn't in the build, and null is then
            // assigned as the texture's shader.
            var transitionShader = Shader.Find(TransitionShaderName);

            if (_renderObject != null)
            {
                _renderObject.RenderTexture.uiTexture.shader = transitionShader;
                _renderObject.PlayTransition(leagueLevel);
            }
        }

        public void Dispose()
        {
            if (_renderObject != null)
            {
                Destroy(_renderObject.gameObject);
            }
            // Cleared so the next Setup instantiates a fresh object.
            _renderObject = null;
        }
    }
}
