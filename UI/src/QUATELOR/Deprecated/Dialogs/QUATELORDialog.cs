/*
 * Creates dialog prefabs as children of this object's UIPanel, stretches each one over the panel,
 * and tracks open dialogs in a list, a per-type map and an optional per-type hide awaiter map.
 * Show raises DialogShowEvent, then ShowImpl reports the action, CreateDialog applies the
 * error-dialog and one-per-type rules, and InitAnchors and InitDialog prepare the new object. A
 * dialog can close through its own result callback, HideDialog or HideAll, and each path updates
 * the shared bookkeeping and the static CurrentType. Awake must run before Show, because creation
 * and anchoring use the panel and transform it caches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core;
using Core.Utilities.GameObject;
using QUATELOR.Common.Deprecated;
using UI.NDialogs.DialogError;
using UnityEngine;

namespace QUATELOR.Deprecated.Dialogs
{
    public class QUATELORDialog : MonoBehaviour
    {
        /// <summary>
        /// Static, so it is shared by all QUATELORDialog instances; only cleared when no non-error
        /// dialog remains.
        /// </summary>
        public static QUATELORDialogType? CurrentType;
        /// <summary>
        /// Raised on every Show call, before any rule check, so it also fires when the dialog is
        /// then refused.
        /// </summary>
        public event Action DialogShowEvent;

        /// <summary>
        /// Created in Awake around this instance; until then Wrapper returns null.
        /// </summary>
        private INUIDialogWrapper _wrapper;

        /// <summary>
        /// Cached in Awake from this GameObject; new dialogs are created under its gameObject and
        /// anchored to its transform.
        /// </summary>
        private UIPanel _uiPanelParent;
        private Transform _transformParent;

        private readonly List<GameObject> _gameObjectsOpenDialogs = new List<GameObject>();
        private readonly Dictionary<QUATELORDialogType, GameObject> _gameObjectsOpenDialogsByType = new Dictionary<QUATELORDialogType, GameObject>();
        /// <summary>
        /// An awaiter gets Init when added in CreateDialog; RemoveHideAwaiter calls Uninit before
        /// dropping it.
        /// </summary>
        private readonly Dictionary<QUATELORDialogType, DialogHideAwaiter> _dialogHideAwaiters = new Dictionary<QUATELORDialogType, DialogHideAwaiter>();

        /// <summary>
        /// Static like CurrentType, so it reports a dialog opened by any instance.
        /// </summary>
        public static bool DialogIsOpened
        {
            get { return CurrentType.HasValue; }
        }

        public void Show(QUATELORDialogType type, INUIDialogParameters parameters, Action<INUIDialogResult> onFinished = null,
            DialogHideAwaiter hideAwaiter = null)
        {
            if (DialogShowEvent != null)
            {
                DialogShowEvent();
            }

            ShowImpl(type, parameters, onFinished, hideAwaiter);
        }

        protected void Awake()
        {
            _wrapper = new QUATELORDialogWrapper(this);
            _uiPanelParent = GetComponent<UIPanel>();
            _transformParent = _uiPanelParent.transform;
        }

        private void ShowImpl(QUATELORDialogType type, INUIDialogParameters parameters, Action<INUIDialogResult> onFinished, DialogHideAwaiter hideAwaiter)
        {
            // The show is reported before creation, so it is logged even when creation is skipped.
            SA.Common.SharedProviders.Reporter.SharedActionsReporter.Instance.Get().ReportCommon(SA.Common.SharedProviders.Reporter.ReportedUserActionType.DialogOpen, type.ToString());
            // Null means the dialog was refused, so anchoring and Init are skipped.
            GameObject dialogObject = CreateDialog(type, hideAwaiter);
            if (dialogObject != null)
            {
                InitAnchors(dialogObject);
                InitDialog(type, dialogObject, parameters, onFinished);
            }
        }

        private GameObject CreateDialog(QUATELORDialogType type, DialogHideAwaiter hideAwaiter)
        {
            // An error dialog closes all other dialogs, and while one is open, other dialogs are
            // refused.
            if (type == QUATELORDialogType.Error)
            {
                // HideAll() passes false, so an already open error dialog stays and the duplicate
                // check below then drops the new one.
                HideAll();
            }
            else if (_gameObjectsOpenDialogsByType.ContainsKey(QUATELORDialogType.Error))
            {
                uLogger.Log("Skip showing " + type + " because error dialog is open", uLogLevel.Warning);
                return null;
            }

            // A second dialog of the same type replaces the first; a second error dialog is
            // dropped.
            if (_gameObjectsOpenDialogsByType.ContainsKey(type))
            {
                if (type == QUATELORDialogType.Error)
                {
                    return null;
                }

                NGUITools.Destroy(_gameObjectsOpenDialogsByType[type]);
                _gameObjectsOpenDialogs.Remove(_gameObjectsOpenDialogsByType[type]);
                _gameObjectsOpenDialogsByType.Remove(type);
                RemoveHideAwaiter(type);
            }

            string prefabPath = QUATELORDialogSettings.GetPathFor(type);
            GameObject dialogObject = GameObjectUtilities.Create(prefabPath, _uiPanelParent.gameObject);
            // The list and the per-type map must stay in step; every removal path updates both.
            _gameObjectsOpenDialogs.Add(dialogObject);

            // Dictionary.Add throws on a duplicate key; the replacement step above removes any
            // earlier entry for this type first.
            _gameObjectsOpenDialogsByType.Add(type, dialogObject);

            if (hideAwaiter != null)
            {
                hideAwaiter.Init(type, this);
                // The replacement step above also clears an earlier awaiter for this type before
                // this Add.
                _dialogHideAwaiters.Add(type, hideAwaiter);
            }

            return dialogObject;
        }

        /// <summary>
        /// Anchors the left and bottom sides at 0 and the right and top sides at 1 of the parent
        /// transform, so the dialog follows the panel's size.
        /// </summary>
        private void InitAnchors(GameObject go)
        {
            UIRect rect = go.GetComponent<UIRect>();
            NAnchorsSeterUtil.SetLeftAnchor(rect, _transformParent, 0f);
            NAnchorsSeterUtil.SetRightAnchor(rect, _transformParent, 1f);
            NAnchorsSeterUtil.SetTopAnchor(rect, _transformParent, 1f);
            NAnchorsSeterUtil.SetBottomAnchor(rect, _transformParent, 0f);
        }

        private void InitDialog(QUATELORDialogType type, GameObject go, INUIDialogParameters parameters, Action<INUIDialogResult> onFinished = null)
        {
            MainApplication.Instance.Analytics.UI.LogPopup(type.ToString());
            
            // CurrentType becomes the most recently initialised type, even while dialogs of other
            // types stay open.
            CurrentType = type;
            IDialog dialog = go.GetComponent<IDialog>();
            // Closing from inside the dialog cleans up bookkeeping before the callback, and
            // onFinished is nulled so it runs at most once.
            dialog.Init(parameters, result =>
            {
                _gameObjectsOpenDialogsByType.Remove(type);
                RemoveHideAwaiter(type);
                _gameObjectsOpenDialogs.Remove(go);
                if (_gameObjectsOpenDialogsByType.Count == 0)
                {
                    CurrentType = null;
                }
                NGUITools.Destroy(go);

                if (onFinished != null)
                {
                    onFinished(result);
                    onFinished = null;
                }
            });
        }

        public void HideDialog(QUATELORDialogType dialogType)
        {
            if (_gameObjectsOpenDialogsByType.ContainsKey(dialogType))
            {
                NGUITools.Destroy(_gameObjectsOpenDialogsByType[dialogType]);
                _gameObjectsOpenDialogs.Remove(_gameObjectsOpenDialogsByType[dialogType]);
                _gameObjectsOpenDialogsByType.Remove(dialogType);
                _dialogHideAwaiters.Remove(dialogType);

                // CurrentType is cleared only when the last open dialog of any type closes.
                bool hasOpenDialogs = _gameObjectsOpenDialogsByType.Keys.Count > 0;
                if (!hasOpenDialogs)
                {
                    CurrentType = null;
                }

                // The close is logged only when a dialog of that type was actually open.
                MainApplication.Instance.Analytics.UI.LogPopupClosed();
            }
        }

        /// <summary>
        /// Keeps error dialogs open; use HideAll(true) to close them too.
        /// </summary>
        public void HideAll()
        {
            HideAll(false);
        }

        /// <summary>
        /// By default, error dialogs survive; when one does, CurrentType is kept.
        /// </summary>
        public void HideAll(bool closeErrorDialogs)
        {
            var dialogsToClose = new List<GameObject>();
            bool errorDialogKept = false;
            foreach (GameObject item in _gameObjectsOpenDialogs)
            {
                // A null entry is only logged; it is not added to dialogsToClose, so it stays in
                // the list.
                if (item == null)
                {
                    uLogger.Log("Null dialog found on release", uLogLevel.Warning);
                }
                else
                {
                    // Error dialogs are found by their ErrorDialog component here, while the map
                    // pass below matches on the Error type key.
                    ErrorDialog errorDialog = item.GetComponent<ErrorDialog>();
                    if (errorDialog == null || closeErrorDialogs)
                    {
                        dialogsToClose.Add(item);
                    }
                    else
                    {
                        errorDialogKept = true;
                    }
                }
            }
            
            // Destroyed items leave the source list, so iteration runs over the list built above.
            foreach (var dialog in dialogsToClose)
            {
                NGUITools.Destroy(dialog);
                _gameObjectsOpenDialogs.Remove(dialog);
            }

            // The keys are copied first, because entries are removed from the dictionary inside
            // the loop.
            var openTypes = _gameObjectsOpenDialogsByType.Keys.ToList();
            
            foreach (var type in openTypes)
            {
                // Removes every non-error type, and the Error type only when closeErrorDialogs is
                // true; with bool operands the non-short-circuit & gives the same result as &&.
                if ((type == QUATELORDialogType.Error & closeErrorDialogs) || type != QUATELORDialogType.Error)
                {
                    _gameObjectsOpenDialogsByType.Remove(type);
                    RemoveHideAwaiter(type);
                }
            }

            // With closeErrorDialogs true, errorDialogKept stays false, so CurrentType is always
            // cleared.
            if (!errorDialogKept)
            {
                CurrentType = null;
            }
        }

        /// <summary>
        /// Does nothing when no awaiter is registered for the type.
        /// </summary>
        private void RemoveHideAwaiter(QUATELORDialogType dialogType)
        {
            if (_dialogHideAwaiters.ContainsKey(dialogType))
            {
                DialogHideAwaiter dialogHideAwaiter = _dialogHideAwaiters[dialogType];
                dialogHideAwaiter.Uninit();
                _dialogHideAwaiters.Remove(dialogType);
            }
        }

        public INUIDialogWrapper Wrapper
        {
            get
            {
                return _wrapper;
            }
        }
    }
}
