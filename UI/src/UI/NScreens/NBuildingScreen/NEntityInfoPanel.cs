/*
 * Fills the left-hand info part of an entity screen. Setup writes the level progress, name,
 * description and current benefits, then starts an async load of the entity's render prefab under
 * ObjectRender. Only the latest load is tracked: starting another one or disabling the panel sets
 * Stop on the previous LoadingStopper, and a successful load destroys the previously shown
 * instance before keeping the new one. The info button forwards to the owning EntityScreen given
 * in Initialize.
 */
using Client.Helpers;
using Core;
using Core.Resources.Dynamic;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Localization;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Buttons;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.Helpers;
using UnityEngine;

namespace UI.NScreens.NBuildingScreen
{
    public class NEntityInfoPanel : MonoBehaviour
    {
        #region Variables

        public UILabel Title;
        public UILabel Description;
        public NProgressBar LevelProgressBar;
        public UIButton InfoBtn;
        public Transform ObjectRender;
        public NBenefitsList BenefitsList;

        private string _renderObjectName;
        private GameObject _renderObject;
        
        private PrerequisitesParams _model;

        private EntityScreen _superView;

        /// <summary>
        /// Prefab name from the last Setup, reused by RefreshRenderObject.
        /// </summary>
        string _prefabRtName;

        private LoadingStopper _loading;
        #endregion

        #region Functions
        public void Initialize(EntityScreen superView)
        {
            _superView = superView;

            InfoBtn.onClick.Add(new EventDelegate(OnInfoBtnPressed));
        }

        public void Setup(string entityID, int level, int maxLevel, PrerequisitesParams paramsCurrent)
        {
            _model = paramsCurrent;
          
            // Float division, e.g. level 3 of 10 gives 0.3; a maxLevel of 0 gives infinity, or NaN
            // when level is also 0.
            var valuePercentage = (float)level / maxLevel;
            LevelProgressBar.SetValueTo(NLocaleSystem.GetString("Common_Level") + ": " + level + "/" + maxLevel, valuePercentage);
            LevelProgressBar.SetAnimationFlag(false);

            // When there are no current parameters, the level 1 entry supplies name, description
            // and prefab, while _model stays null.
            if (paramsCurrent == null) paramsCurrent = GameParams.Instance.GetEntity(entityID, 1);
            //set left part
            Title.text = CommonUIHelpers.GetEntityName(paramsCurrent);
            Description.text = CommonUIHelpers.GetEntityInfo(paramsCurrent);
            _prefabRtName = paramsCurrent.PrefabRt;

            // Benefits are shown only for an existing level and are built from _model, not from
            // the level 1 fallback.
            if (level > 0)
            {
                BenefitsList.gameObject.SetActive(true);
                BenefitsList.Setup(_model, null, false, null, true);
            }
            else
            {
                BenefitsList.gameObject.SetActive(false);
            }

            // Force is set so the prefab reloads even when its name has not changed.
            SetRenderObject(_prefabRtName, true);
        }

        public void RefreshRenderObject()
        {
            // Before any Setup no prefab name is known, so there is nothing to reload.
            if (string.IsNullOrEmpty(_prefabRtName))
                return;

            SetRenderObject(_prefabRtName, true);
        }

        /// <summary>
        /// Reloads when the prefab name changes, or for the same name when force is set.
        /// </summary>
        void SetRenderObject(string objectName, bool force = false)
        {
            if (force || _renderObjectName != objectName)
            {
               
                _renderObjectName = objectName;

                // The texture is hidden and cleared first so the previous image is not shown while
                // the new one loads.
                var uiTexture = ObjectRender.GetComponent<UITexture>();
                if (uiTexture != null)
                {
                    uiTexture.alpha = 0f;
                    uiTexture.mainTexture = null;
                }

                // The earlier load is flagged to stop so that only the newest request is tracked
                // in _loading.
                if (_loading != null)
                    _loading.Stop = true;

                _loading = MainApplication.Instance.MainResources.GetAndCreateAsync(ObjectRender, objectName, result =>
                {
                    if (result.Success)
                    {
                        // The old instance is destroyed only once a replacement has loaded
                        // successfully, so a failed load keeps the previous object.
                        if (_renderObject != null)
                            DestroyImmediate(_renderObject);
                        _renderObject = result.Instance;
                    }
                }, new LoadingOptions(0.2f), ObjectRender.gameObject);

            }
        }

        private void UpdateRender()
        {

            if (string.IsNullOrEmpty(_prefabRtName))
                return;



        }
        #endregion

        #region Events

        void Update()
        {
            UpdateRender();
        }

        void OnInfoBtnPressed()
        {
            _superView.OnInfoBtnPressed();
        }

        void OnDisable()
        {
            // Only the pending load is flagged to stop; an already created render object is kept.
            if (_loading != null)
                _loading.Stop = true;
        }

        #endregion
    }
}
