/*
 * Binds a 3D chest render object to a UITexture and relays that chest's ChestOpened event to this
 * component's own ChestOpened. Setup either takes the chest from a shared pool, or instantiates
 * the prefab chosen by league level once and reuses it on later calls. Offset and opening calls
 * are forwarded only while a chest is bound. Dispose unsubscribes, and destroys the chest only
 * when it was instantiated here rather than taken from the pool.
 */
using System;
using System.Collections.Generic;
using UI.NScreens.LeagueScreen.Model;
using UnityEngine;

namespace UI.NScreens.LeagueScreen
{
    public class LeagueChestTexture : MonoBehaviour
    {
        [SerializeField] private List<GameObject> _chestPrefabs;
        [SerializeField] private UITexture _chestTexture;

        private LeagueChestRenderObject _chestRenderObject;
        private LeagueRenderObjectsPool _renderPool;

        public event Action ChestOpened = () => { };

        public void Setup(LeagueLevel leagueLevel, LeagueRenderObjectsPool renderPool = null, bool manualUpdate = false)
        {
            _renderPool = renderPool;
            if (_renderPool != null)
            {
                // On the pool path the method returns before the texture assignment, the
                // manualUpdate flag and the ChestOpened subscription below, so none of these are
                // set here.
                _chestRenderObject = (LeagueChestRenderObject)_renderPool.SetupChest(_chestTexture, leagueLevel);
                return;
            }
            if (_chestRenderObject == null)
            {
                // The prefab list is indexed by the enum's integer value, so prefab order must
                // follow LeagueLevel values; a level whose value is 3 picks _chestPrefabs[3].
                var chestPrefab = _chestPrefabs[(int)leagueLevel];
                var chestRenderObject = Instantiate(chestPrefab);
                _chestRenderObject = chestRenderObject.GetComponent<LeagueChestRenderObject>();
            }
            _chestRenderObject.RenderTexture.uiTexture = _chestTexture;
            _chestRenderObject.RenderTexture.manualUpdate = manualUpdate;
            // Repeated Setup on the same instance keeps a single handler, so ChestOpened is
            // raised once per opening.
            _chestRenderObject.ChestOpened -= OnChestOpened;
            _chestRenderObject.ChestOpened += OnChestOpened;
        }

        public void SetScrollOffset(float value)
        {
            if (_chestRenderObject != null)
            {
                _chestRenderObject.SetHorizontalOffset(value);
            }
        }

        public void OpenChest(bool instant = false)
        {
            if (_chestRenderObject != null)
            {
                _chestRenderObject.OpenChest(instant);
            }
        }

        public void Dispose()
        {
            if (_chestRenderObject != null)
            {
                _chestRenderObject.ChestOpened -= OnChestOpened;
                if (_renderPool == null)
                {
                    // Pooled chests are left alive for the pool; only instances created by Setup
                    // are destroyed here.
                    Destroy(_chestRenderObject.gameObject);
                }
            }

            _chestRenderObject = null;
        }

        private void OnChestOpened()
        {
            ChestOpened();
        }
    }
}
